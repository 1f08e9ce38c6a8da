// Statues and worlds, trials and portals, decisions, the wisdom trial, the ending
public class WorldTests
{
    private static Stage_One Stage => Object.FindObjectOfType<Stage_One>();
    private static DecisionManager Decisions => Object.FindObjectOfType<DecisionManager>();
    private static string Prompt => Decisions.textBox.GetComponentInChildren<UnityEngine.UI.Text>().text;
    /// <summary>
    /// Label is null when the scene has no TextMeshPro object, which is how the tests see that an
    /// interaction prompt has closed.
    /// </summary>
    private static string Label => Object.FindObjectOfType<TMPro.TextMeshPro>()?.text;

    // The trials' portals placed by the Trials monologue
    private static Player Trials()
    {
        Player player = Game.Free();
        // C teleports to x = 71. After the Trials touch, the two Escapes close the monologue's
        // dialogues, with 2.1 s between them.
        Game.Do("tap C", "touch Player Trials", "wait 1.1", "tap Escape", "wait 2.1", "tap Escape", "wait 0.1");
        return player;
    }

    [Fact]
    public void StatuesSwapWorldsAndTheirEnemies()
    {
        Player player = Game.Free();
        // The weapon is picked up first: the PickWeapon cutscene, then E at Dead_Axe and a 3.8 s
        // wait. The statue's first use then shows no label and keeps the overworld. The vikings
        // are killed and the dialogue that follows is closed before the world swap is tried.
        Game.Do("touch Player PickWeapon", "wait 1.6", "tap Escape", "wait 2.1", "touch Player Dead_Axe", "tap E", "wait 3.8");
        Game.Do("touch Player Tor(Clone)", "tap E");
        Assert.Null(Label);
        Assert.True(Stage.overworld.activeSelf);
        foreach (Enemy viking in Game.Vikings) viking.Hit(5);
        Game.Do("wait 2.2", "tap Escape", "wait 0.1");
        // Both vikings spawn in the overworld. The second is then marked underworld so the swap
        // can be checked in both directions.
        player.enemy.SpawnEnemy("CartoonViking00", 10, 0);
        player.enemy.SpawnEnemy("CartoonViking00", 12, 0);
        Game.Do("wait 0.02");
        Enemy overworldViking = Game.Vikings[0], underworldViking = Game.Vikings[1];
        underworldViking.enemyWorld = Enemy.eWorld.underworld;

        // Leaving and re-entering the statue's trigger brings up its Enter Underworld label.
        Game.Do("leave Player Tor(Clone)", "touch Player Tor(Clone)");
        Assert.Contains("Enter Underworld", Label);
        // E at once hides the label and brings in the OverToUnder camera. It also stops the
        // lightning, removes the weapon blocker and swaps which vikings are active. The worlds
        // themselves change only after 2.6 s, and the player is freed 1.5 s after that.
        Game.Do("tap E");
        Assert.Null(Label);
        Assert.True(Game.Named("OverToUnder") != null && Game.Named("Main Camera") == null);
        Assert.False(Stage.strike);
        Assert.True(Stage.weaponBlocker == null);
        Assert.False(overworldViking.gameObject.activeSelf);
        Assert.True(underworldViking.gameObject.activeSelf);
        Game.Do("wait 2.6");
        Assert.True(Stage.underworld.activeSelf && !Stage.overworld.activeSelf);
        Game.Do("wait 1.5");
        Assert.False(player.inCutscene);

        // Odin's statue reverses all of this: lightning is on again, the overworld returns and the
        // vikings swap back.
        Game.Do("touch Player Odin");
        Assert.Contains("Back to Overworld", Label);
        Game.Do("tap E", "wait 2.6");
        Assert.True(Stage.strike);
        Assert.True(Stage.overworld.activeSelf && !Stage.underworld.activeSelf);
        Assert.False(underworldViking.gameObject.activeSelf);
        Assert.True(overworldViking.gameObject.activeSelf);
    }

    [Fact]
    public void AgilityTrialThroughTheGreenPortalUnlocksThePurple()
    {
        Player player = Trials();
        // The green portal is placed at (72.5, 0.23, 0) and the purple one under Overworld. The
        // purple portal shows Locked until the agility trial is done.
        Assert.Equal(new Vector3(72.5f, 0.23f, 0), Game.Named("GreenPortal(Clone)").transform.position);
        Assert.Equal(Game.Named("Overworld").transform, Game.Named("PurplePortal(Clone)").transform.parent);
        Assert.True(Game.Named("TrialsOfOdin").activeSelf);
        Game.Do("touch Player PurplePortal(Clone)");
        Assert.Contains("Locked", Label);
        // Pressing E at the locked portal and leaving it frees the player and clears the label
        // within 0.1 s.
        Game.Do("tap E", "leave Player PurplePortal(Clone)", "wait 0.1");
        Assert.False(player.inCutscene);
        Assert.Null(Label);

        Enemy overworldViking = Game.Spawn("CartoonViking00", 60), underworldViking = Game.Spawn("CartoonViking00", 62);
        underworldViking.enemyWorld = Enemy.eWorld.underworld;
        // The green portal swaps worlds after 2.6 s, as the statue does. 4.5 s later the agility
        // map and its camera exist. After the map's dialogue and 4.2 s, the trials title is gone
        // and the lava moves at one unit per second.
        Game.Do("touch Player GreenPortal(Clone)", "tap E", "wait 2.6");
        Assert.True(Stage.underworld.activeSelf);
        Assert.False(overworldViking.gameObject.activeSelf);
        Assert.True(underworldViking.gameObject.activeSelf);
        Game.Do("wait 4.5");
        Assert.NotNull(Game.Named("Agility_Map(Clone)"));
        Assert.NotNull(Game.Named("AgilityCam"));
        Game.Do("wait 1.6", "tap Escape", "wait 4.2");
        Assert.Null(Game.Named("TrialsOfOdin"));
        Assert.True(Object.FindObjectOfType<MovingLava>().move);
        float lava = Game.Named("Lava").transform.position.x;
        Game.Do("wait 1");
        Assert.Equal(lava + 1, Game.Named("Lava").transform.position.x, 2);

        // Completing at AgilityExit returns the player to x = 71 in the overworld with greenTaken
        // set and the map removed. The purple portal then offers the Wisdom Trial.
        Game.Do("touch Player AgilityExit");
        Assert.Contains("Complete Trial", Label);
        Game.Do("tap E", "wait 2.6");
        Assert.Equal(71f, player.transform.position.x);
        Assert.True(player.greenTaken && Stage.overworld.activeSelf);
        Assert.Null(Game.Named("Agility_Map(Clone)"));
        Game.Do("wait 2", "touch Player PurplePortal(Clone)");
        Assert.Contains("Wisdom Trial", Label);
    }

    [Fact]
    public void BridgeKeeperIsTossedByTheRightAnswersAndTheWrongOneTossesThePlayer()
    {
        Game.Free();
        // The Bridge touch spawns a viking at x = 64.81. DecisionOne then DecisionTwo leads to the
        // quest question, and DecisionOne then DecisionThree leaves the keeper without an answer.
        // 4.5 s later both sounds play, and 1 s after that the keeper is gone and the player is
        // free.
        Game.Do("touch Player Bridge", "wait 3");
        Assert.StartsWith("Stop!", Prompt);
        Assert.Equal(64.81f, Game.Named("CartoonViking01(Clone)").transform.position.x);
        Game.Do("send DecisionManager DecisionOne", "wait 3", "send DecisionManager DecisionTwo", "wait 3");
        Assert.Equal("Bjorn! What is your quest?", Prompt);
        Game.Do("send DecisionManager DecisionOne", "wait 3", "send DecisionManager DecisionThree", "wait 3");
        Assert.Equal("Huh? I… I don’t know that.", Prompt);
        Game.Do("wait 4.5");
        Assert.True(Decisions.wilhelm.isPlaying && Decisions.explosion.isPlaying);
        Game.Do("wait 1");
        Assert.Null(Game.Named("BridgeKeeper"));
        Assert.False(Game.Player.inCutscene);

        // A fresh Free resets the scene for the second run. One, One, Two gets the laugh, and the
        // player is dead 4.5 s later.
        Game.Free();
        Game.Do("touch Player Bridge", "wait 3", "send DecisionManager DecisionOne", "wait 3", "send DecisionManager DecisionOne", "wait 3",
            "send DecisionManager DecisionTwo", "wait 3");
        Assert.Equal("Hee hee heh.", Prompt);
        Game.Do("wait 4.5");
        Assert.True(Game.Player.dead);
    }

    /// <summary>
    /// Each row pairs the held weapon with the weapon dropped, the start of the next prompt, the
    /// answer given and its outcome text. No weapon and the spear both drop an axe.
    /// </summary>
    [Theory]
    [InlineData(Player.eWeapon.none, "Drop_Axe", "An axe fell from the sky.", "DecisionOne", "Continue forward with haste")]
    [InlineData(Player.eWeapon.axe, "Drop_Sword", "A sword fell", "DecisionTwo", "I was wrong to believe you were wiser.")]
    [InlineData(Player.eWeapon.spear, "Drop_Axe", "An axe fell where", "DecisionThree", "Continue forward with haste")]
    [InlineData(Player.eWeapon.sword, "Drop_Spear", "A spear fell", "DecisionTwo", "Proceed.")]
    public void WisdomTrialDropsTheWeaponThatThePlayersCallsFor(Player.eWeapon weapon, string drop, string prompt, string answer, string outcome)
    {
        // weapon and greenTaken are set directly so the purple portal leads to the wisdom map
        // after 6.5 s.
        Player player = Trials();
        player.weapon = weapon;
        player.greenTaken = true;
        Game.Do("touch Player PurplePortal(Clone)", "tap E", "wait 6.5");
        Assert.NotNull(Game.Named("Wisdom_Map(Clone)"));
        Assert.StartsWith("Odin's raven", Prompt);
        // The raven's first answer sets okay and drops the weapon at the player's x, between 10
        // and 15 units up.
        Game.Do("send DecisionManager DecisionOne", "wait 4");
        Assert.True(Stage.okay);
        Assert.Equal(player.transform.position.x, Game.Named(drop + "(Clone)").transform.position.x);
        Assert.InRange(Game.Named(drop + "(Clone)").transform.position.y, 10f, 15f);
        // The collision sets dropped and plays the hit sound. The weapon's own prompt follows 3 s
        // later.
        Game.Do("wait 1", "collide " + drop + "(Clone) Player");
        Assert.True(Stage.dropped && player.playerHit.isPlaying);
        Game.Do("wait 3");
        Assert.StartsWith(prompt, Prompt);
        Game.Do("send DecisionManager " + answer, "wait 3");
        Assert.Equal(outcome, Prompt);
        Game.Do("wait 4", "touch Player Valhalla", "wait 2");
        Assert.Equal(outcome.StartsWith("I was wrong"), player.dead);
        if (!player.dead) Assert.StartsWith("The gates of Valhalla", Prompt);
    }

    [Fact]
    public void RefusingTheGiftOrCallingTheLightningKills()
    {
        Player player = Game.Free();
        // StartDecisions opens a numbered decision directly. In decision 1, DecisionTwo kills the
        // player. In decision 5, DecisionOne kills the player and leaves a lightning strike.
        Decisions.StartDecisions(1);
        Game.Do("wait 2", "send DecisionManager DecisionTwo", "wait 7");
        Assert.True(player.dead);

        player = Game.Free();
        Decisions.StartDecisions(5);
        Game.Do("wait 2", "send DecisionManager DecisionOne", "wait 6");
        Assert.True(player.dead);
        Assert.NotNull(Game.Named("LightningStrike(Clone)"));
    }

    [Fact]
    public void TheBossEndsTheGameWithoutARestart()
    {
        Player player = Game.Free();
        // Decision 6 with DecisionOne spawns the boss, and two of Stage_One's children end up at x
        // = 102.5.
        Decisions.StartDecisions(6);
        Game.Do("wait 2", "send DecisionManager DecisionOne", "wait 7");
        Assert.True(player.bossSpawned);
        Assert.Equal(2, Enumerable.Range(0, Stage.transform.childCount).Count(i => Stage.transform.GetChild(i).position.x == 102.5f));
        Enemy boss = Game.Vikings.Single();
        Assert.False(boss.knockbackable);
        // The boss cannot be knocked back. Three DamagePlayer calls 1.1 s apart kill the player,
        // and then lightning strikes and the boss is removed. The scene stays 1 with Congrats
        // shown rather than restarting, and BackToMainMenu's click returns to scene 0.
        for (int i = 0; i < 3; i++) { player.DamagePlayer(boss); Game.Do("wait 1.1"); }
        Assert.True(player.dead);
        Game.Do("wait 1");
        Assert.NotNull(Game.Named("LightningStrike(Clone)"));
        Assert.Null(Game.Named("CartoonVikingBoss(Clone)"));
        Game.Do("wait 4");
        Assert.Equal(1, Engine.sceneIndex);
        Assert.NotNull(Game.Named("Congrats"));
        Game.Do("wait 4", "send BackToMainMenu OnMouseDown", "wait 0.02");
        Assert.Equal(0, Engine.sceneIndex);
    }
}
