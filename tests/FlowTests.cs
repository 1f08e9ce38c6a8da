/*
 * Drives the first scene from start to finish through Game's command lines and reads the results
 * back from scene objects. It covers the menu's delayed level load, the intro cutscene that holds
 * the player, typed dialogue, movement and weapon clips, camera trigger areas, cutscene triggers,
 * and the weather and music that follow the player. Every test starts from one of Game's setups.
 * Menu, Stage and Free build on each other in that order, and each clears the log and seeds Random
 * before starting the host. All waits and positions below are counted from the end of that setup.
 */
using UnityEngine.UI;

// Menu and scene flow, intro, dialogue, movement, camera areas, cutscene triggers, ambience
public class FlowTests
{
    [Fact]
    public void MenuLoadsTheStageAfterTheDelayThenAnySceneAndQuits()
    {
        Game.Menu();
        Assert.Equal(0, Engine.sceneIndex);
        // The load waits out a delay. After 0.9 s the menu is still scene 0, and by 1.1 s in total
        // scene 1 is loaded with the transition-in trigger set.
        Game.Do("send Transition LoadLevel", "wait 0.9");
        Assert.Equal(0, Engine.sceneIndex);
        Game.Do("wait 0.2");
        Assert.Equal(1, Engine.sceneIndex);
        Assert.Contains("TriggerTransitionIn", Game.Of<Animator>("Transition").triggers);
        // LoadSpecific takes the target scene index as its argument. Loading scene 0 this way
        // takes effect within 0.02 s, and the Transition animator then has no transition-in
        // trigger.
        Game.Do("send Transition LoadSpecific 0", "wait 0.02");
        Assert.Equal(0, Engine.sceneIndex);
        Assert.DoesNotContain("TriggerTransitionIn", Game.Of<Animator>("Transition").triggers);
        Game.Do("send Transition ExitGame");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void IntroHoldsThePlayerUntilItsDialogueAndClipEnd()
    {
        Game.Stage();
        Player player = Game.Player;
        // At the start of scene 1 the intro object is active, there is no Main Camera, the player
        // is flagged as in a cutscene and the health bar image is hidden. All four flip once the
        // intro ends.
        Assert.True(Game.Named("Intro").activeSelf);
        Assert.Null(Game.Named("Main Camera"));
        Assert.True(player.inCutscene);
        Assert.False(Game.Of<Image>("HealthBar").enabled);
        Game.Do("wait 1.6");
        Assert.True(Game.DialogueOpen);
        // Closing the dialogue with Escape does not free the player on its own. 1.9 s later the
        // intro animator is still in its Intro state, and the cutscene ends only after another 0.2
        // s.
        Game.Do("tap Escape", "wait 1.9");
        Assert.Equal("Intro", Game.Of<Animator>("Intro").currentState);
        Assert.True(player.inCutscene);
        Game.Do("wait 0.2");
        Assert.False(player.inCutscene);
        Assert.Null(Game.Named("Intro"));
        Assert.NotNull(Game.Named("Main Camera"));
        Assert.True(Game.Of<Image>("HealthBar").enabled);
        // After the intro the blocker sits at x = -8.5, and half a second of D carries the player
        // past x = -6.
        Assert.Equal(-8.5f, Object.FindObjectOfType<Stage_One>().introBlocker.transform.position.x);
        Game.Do("press D", "wait 0.5");
        Assert.True(player.transform.position.x > -6f);
    }

    [Fact]
    public void DialogueTypesLetterByLetterAndSpaceOrEscapeMovesOn()
    {
        Game.Stage();
        Game.Do("wait 1.6");
        // Text is typed letter by letter. 1.6 s in, between 1 and 9 characters of the first
        // sentence show, and 2 s later the whole sentence is there.
        string sentence = "The storm took our ship and my brothers.";
        Assert.Equal("Ragnar", Object.FindObjectOfType<DialogueManager>().nameText.text);
        Assert.True(Game.DialogueText.Length is > 0 and < 10);
        Game.Do("wait 2");
        Assert.Equal(sentence, Game.DialogueText);
        // Space moves to the next sentence. After the last sentence, a further Space closes the
        // box.
        Game.Do("tap Space", "wait 2");
        Assert.Equal("Odin's trials wait beyond the shore.", Game.DialogueText);
        Game.Do("tap Space");
        Assert.False(Game.DialogueOpen);

        // A second dialogue, closed early with Escape
        Game.Do("wait 2.2", "touch Player Area03", "wait 1.6");
        Assert.True(Game.DialogueOpen);
        Game.Do("tap Escape", "wait 0.1");
        Assert.False(Game.DialogueOpen);
        Assert.False(Game.Player.inCutscene);
    }

    [Fact]
    public void PlayerWalksSprintsJumpsAndTeleports()
    {
        Player player = Game.Free();
        Game.Do("press D", "wait 1");
        // The range of ±0.1 around the expected x allows for frame timing in the position reached.
        Assert.InRange(player.transform.position.x, -3.1f, -2.9f);
        Assert.Equal("Player_Run_1_None", Game.Of<Animator>("Player").currentState);
        Assert.True(player.overworldFeet.isPlaying && !player.overworldFeet.mute);
        Game.Do("release D", "press A", "wait 0.5");
        // facing is 0 for left and 1 for right, and the run clip takes the same digit, as in
        // Player_Run_0 here and Player_Run_1 after D.
        Assert.Equal(0, player.facing);
        Assert.Equal("Player_Run_0_None", Game.Of<Animator>("Player").currentState);
        Game.Do("press LeftShift", "wait 0.5", "release A", "release LeftShift");
        Assert.InRange(player.transform.position.x, -7.1f, -6.9f);
        // Holding Space for 0.2 s lifts the player above y = 1. A second after release they are
        // back on the ground at exactly y = 0.
        Game.Do("press Space", "wait 0.2");
        Assert.True(player.transform.position.y > 1f);
        Game.Do("release Space", "wait 1");
        Assert.Equal(0f, player.transform.position.y);
        // B and C move the player straight to x = 40 and x = 71.
        Game.Do("tap B");
        Assert.Equal(40f, player.transform.position.x);
        Game.Do("tap C");
        Assert.Equal(71f, player.transform.position.x);

        // Footsteps follow the active world
        var stage = Object.FindObjectOfType<Stage_One>();
        // Switching the active world by hand is enough: within 0.1 s the underworld footsteps play
        // and the overworld ones stop.
        stage.overworld.SetActive(false);
        stage.underworld.SetActive(true);
        Game.Do("wait 0.1");
        Assert.True(player.underworldFeet.isPlaying);
        Assert.False(player.overworldFeet.isPlaying);
    }

    [Fact]
    public void TriggerAreasMoveTheCameraAndArea03PlaysItsDialogueOnce()
    {
        Game.Free();
        var cameraMove = Object.FindObjectOfType<CameraMove>();
        // Area02 sends the camera to (15.73, 0, -10), and 3 s later it has arrived and stopped
        // interpolating. Area04 then sets index 3 and starts a new move, so 0.1 s later x lies
        // somewhere between 16 and 40.
        Game.Do("touch Player Area02", "wait 3");
        Assert.Equal(new Vector3(15.73f, 0, -10), cameraMove.transform.position);
        Assert.False(cameraMove.interpolate);
        Game.Do("touch Player Area04", "wait 0.1");
        Assert.Equal(3, cameraMove.index);
        Assert.True(cameraMove.interpolate);
        Assert.InRange(cameraMove.transform.position.x, 16f, 40f);

        // Area03 plays its dialogue only once: touching it again after Escape opens nothing and
        // leaves the player free.
        Game.Do("touch Player Area03", "wait 1.6");
        Assert.True(Game.DialogueOpen);
        Game.Do("tap Escape", "wait 0.1", "touch Player Area03", "wait 1.6");
        Assert.False(Game.DialogueOpen);
        Assert.False(Game.Player.inCutscene);
    }

    [Fact]
    public void CameraStopsInterpolatingWhenItReachesItsPoint()
    {
        Game.Free();
        var cameraMove = Object.FindObjectOfType<CameraMove>();
        // With interpolant at 1, the camera reaches Area05's point (60, 0, -10) within 0.02 s, and
        // arriving clears interpolate.
        cameraMove.interpolant = 1f;
        Game.Do("touch Player Area05", "wait 0.02");
        Assert.Equal(new Vector3(60f, 0, -10), cameraMove.transform.position);
        Assert.False(cameraMove.interpolate);
    }

    [Fact]
    public void CutsceneTriggerPlaysOnceAndCallsItsStageMethod()
    {
        Game.Free();
        // PickWeapon swaps in its own camera and removes Main Camera. After its dialogue plus 2.1
        // s, the main camera is back and ChooseText is shown.
        Game.Do("touch Player PickWeapon", "wait 0.02");
        Assert.True(Game.Named("PickWeapon").GetComponent<Camera>() != null);
        Assert.Null(Game.Named("Main Camera"));
        Game.Do("wait 1.6");
        Assert.True(Game.DialogueOpen);
        Game.Do("tap Escape", "wait 2.1");
        Assert.NotNull(Game.Named("Main Camera"));
        Assert.True(Game.Named("ChooseText").activeSelf);
        // A second touch does not replay the cutscene, so the main camera stays.
        Game.Do("touch Player PickWeapon", "wait 0.1");
        Assert.NotNull(Game.Named("Main Camera"));

        // A cutscene that isn't there is logged and changes nothing
        Object.FindObjectOfType<CutScenes>().Play("Nowhere", true);
        // Game.Log gathers the host's log lines, which is how the message for the missing cutscene
        // can be checked.
        Assert.Contains("Could not find Cutscene: Nowhere", Game.Log);
        Assert.NotNull(Game.Named("Main Camera"));
    }

    [Fact]
    public void LightningCloudsRainAndMusicKeepUpWithThePlayer()
    {
        Player player = Game.Free();
        var stage = Object.FindObjectOfType<Stage_One>();
        var strikes = new HashSet<GameObject>();
        // Strikes are sampled every 0.5 s over 20 s, because any one strike may exist only
        // briefly. Every strike seen must lie from 4 units left to 3 units right of the player.
        for (int i = 0; i < 40; i++)
        {
            Game.Do("wait 0.5");
            strikes.UnionWith(Engine.SceneObjects().Where(o => o.name.StartsWith("Lightning")));
        }
        Assert.NotEmpty(strikes);
        Assert.All(strikes, s => Assert.InRange(s.transform.position.x, player.transform.position.x - 4, player.transform.position.x + 3));
        Assert.StartsWith("Thunder", stage.GetComponent<AudioSource>().clip.name);

        var clouds = Game.Named("Clouds").transform;
        Assert.True(clouds.childCount >= 3);
        // The first cloud child sits to the right of the second.
        Assert.True(clouds.GetChild(0).position.x > clouds.GetChild(1).position.x);
        GameObject first = clouds.GetChild(0).gameObject;
        // After OnBecameInvisible the cloud is destroyed, and Unity's overloaded == reports a
        // destroyed object as null.
        Game.Do("send Cloud0(Clone) OnBecameInvisible", "wait 0.02");
        Assert.True(first == null);

        Game.Do("tap B", "wait 0.1");
        // After teleporting to x = 40 the rain sits at 41.19, checked to two decimals.
        Assert.Equal(41.19f, Game.Named("Rain").transform.position.x, 2);
        // MusicZone plays only while the player stays inside it and stops on leaving.
        Game.Do("stay Player MusicZone");
        Assert.True(Game.Of<AudioSource>("MusicZone").isPlaying);
        Game.Do("leave Player MusicZone");
        Assert.False(Game.Of<AudioSource>("MusicZone").isPlaying);
    }

    [Fact]
    public void CloudsNeverRepeatABandOrACloudAndStayInTheirBands()
    {
        Game.Free();
        var clouds = Object.FindObjectOfType<CloudMovement>();
        // A 0.04 s spawn delay yields more than 40 clouds in 4 s. Child 0 is left out of the
        // spawned list.
        clouds.spawnDelay = 0.04f;
        Game.Do("wait 4");
        var spawned = Enumerable.Range(1, clouds.transform.childCount - 1).Select(i => clouds.transform.GetChild(i)).ToList();
        Assert.True(spawned.Count > 40);
        // Band maps y to 1 for [2, 4], 2 for [-1, 1], 3 for [-4, -2] and 0 otherwise. For example,
        // y = 3.5 is band 1 and y = 1.5 is band 0, which must never occur.
        int Band(float y) => y >= 2 && y <= 4 ? 1 : y >= -1 && y <= 1 ? 2 : y >= -4 && y <= -2 ? 3 : 0;
        var bands = spawned.Select(t => Band(t.position.y)).ToList();
        Assert.DoesNotContain(0, bands);
        // Neighbouring spawns must differ in both band and name.
        Assert.All(bands.Zip(bands.Skip(1)), pair => Assert.NotEqual(pair.First, pair.Second));
        var names = spawned.Select(t => t.name).ToList();
        Assert.All(names.Zip(names.Skip(1)), pair => Assert.NotEqual(pair.First, pair.Second));
    }

    [Fact]
    public void RainMovesByOneScreenOnlyPastTenUnits()
    {
        Player player = Game.Free();
        Transform rain = Game.Named("Rain").transform;
        // Rain starts at x = -6. A player 9.9 units away leaves it in place. At 10.5 units to the
        // left (x = -16.5) it moves one screen width, 15.73, to -6 - 15.73 = -21.73.
        player.transform.position = new Vector3(rain.position.x + 9.9f, 0, 0);
        Game.Do("wait 0.02");
        Assert.Equal(-6f, rain.position.x, 3);
        player.transform.position = new Vector3(rain.position.x - 10.5f, 0, 0);
        Game.Do("wait 0.02");
        Assert.Equal(-21.73f, rain.position.x, 3);
    }

    [Fact]
    public void PlayerFacesAndPicksTheClipOfItsWeapon()
    {
        Player player = Game.Free();
        var animator = Game.Of<Animator>("Player");
        // For each weapon, the run and idle clips end in that weapon's name. Releasing A switches
        // to the idle clip within 0.04 s, and D then turns facing to 1.
        foreach (var (weapon, name) in new[] { (Player.eWeapon.axe, "Axe"), (Player.eWeapon.spear, "Spear"), (Player.eWeapon.sword, "Sword") })
        {
            player.weapon = weapon;
            Game.Do("press A", "wait 0.1");
            Assert.Equal("Player_Run_0_" + name, animator.currentState);
            Game.Do("release A", "wait 0.04");
            Assert.Equal("Player_Idle_0_" + name, animator.currentState);
            Game.Do("press D", "wait 0.1", "release D");
            Assert.Equal(1, player.facing);
        }
    }
}
