// The rules that the jobs rest on: enemy states, attack range, damage, knockback, targets, drops, decisions, areas
public class RulesTests
{
    [Fact]
    public void EnemyHitKnocksBackAboveZeroAndDiesAtZero()
    {
        Game.Free();
        // Health 1.5 takes three hits of 0.5. The first two leave 1 and 0.5 and put the viking in
        // knockback. The second hit's tint is back to white within 0.3 s. The third hit reaches 0
        // and death, and the viking is destroyed by 1.1 s after it.
        Enemy viking = Game.Spawn("CartoonViking00", 10);
        viking.health = 1.5f;
        viking.Hit(0.5f);
        Assert.Equal(Enemy.eState.knockback, viking.state);
        Game.Do("wait 0.1");
        viking.Hit(0.5f);
        Game.Do("wait 0.3");
        Assert.Equal(Color.white, viking.GetComponent<SpriteRenderer>().color);
        viking.Hit(0.5f);
        Assert.Equal(Enemy.eState.death, viking.state);
        Game.Do("wait 0.3");
        Assert.Equal(Enemy.eState.death, viking.state);
        Game.Do("wait 0.8");
        Assert.True(viking == null);
    }

    [Fact]
    public void EnemyAttacksWithinRangeOnEitherSideOncePerCooldown()
    {
        Game.Free();
        // Spawned at x = -4.5 the viking stays idle. Moved to -5.1 it is in range and attacks
        // within 0.02 s.
        Enemy viking = Game.Spawn("CartoonViking00", -4.5f);
        Assert.Equal(Enemy.eState.idle, viking.state);
        viking.transform.position = new Vector3(-5.1f, 0, 0);
        Game.Do("wait 0.02");
        Assert.Equal(Enemy.eState.attack, viking.state);
        // AnimationDone ends the attack, and the viking is idle 0.5 s later. By 1.1 s after the
        // end it attacks again, this time with the Attack_1_1 clip.
        Game.Do("send CartoonViking00(Clone) AnimationDone", "wait 0.5");
        Assert.Equal(Enemy.eState.idle, viking.state);
        Game.Do("wait 0.6");
        Assert.Equal(Enemy.eState.attack, viking.state);
        Assert.Equal("CartoonViking_Attack_1_1", viking.GetComponent<Animator>().currentState);
    }

    [Fact]
    public void DamagePlayerNeedsTheFacedSideRangeAndHeight()
    {
        Player player = Game.Free();
        Enemy viking = Game.Spawn("CartoonViking00", 0);
        // Two ChangePose calls reach pose 2, shown by the Ready_1_1 clip. AnimationDone then
        // starts Attack_0_2, facing left toward the player at -6.
        viking.ChangePose();
        viking.ChangePose();
        Assert.Equal(2, viking.currentPose);
        Assert.Equal("CartoonViking_Ready_1_1", viking.GetComponent<Animator>().currentState);
        viking.transform.position = new Vector3(-5.5f, 0, 0);
        player.transform.position = new Vector3(-6f, 0, 0);
        Game.Do("send CartoonViking00(Clone) AnimationDone", "wait 0.02");
        Assert.Equal("CartoonViking_Attack_0_2", viking.GetComponent<Animator>().currentState);
        // Damage needs range, height and the faced side all at once. The player at y = 2 is too
        // high, and at x = -5 is on the side the viking at -5.5 is not facing. Only at (-6, 0)
        // does health drop from 10 to 9.
        player.transform.position = new Vector3(-6f, 2f, 0);
        Game.Do("wait 0.02", "send CartoonViking00(Clone) DamagePlayer");
        Assert.Equal(10f, player.health);
        player.transform.position = new Vector3(-5f, 0, 0);
        Game.Do("wait 0.02", "send CartoonViking00(Clone) DamagePlayer");
        Assert.Equal(10f, player.health);
        player.transform.position = new Vector3(-6f, 0, 0);
        Game.Do("wait 0.02", "send CartoonViking00(Clone) DamagePlayer");
        Assert.Equal(9f, player.health);
    }

    [Fact]
    public void HeavyAttacksDoubleAndTheAxeLightAttackKnocksBackLess()
    {
        Player player = Game.Free();
        Enemy viking = Game.Spawn("CartoonViking00", -4);
        viking.health = 20;
        // The light attack with weapons[2] costs 1.5 health (20 to 18.5), knocks back by (0.05,
        // 0.1, 0) and sets the height rising. The heavy attack with weapons[1] costs 1 and knocks
        // back by a third of that with no rise. When knockbackable is false, the last knockback
        // velocity is left as it was.
        Vector3 from = player.transform.position, at = viking.transform.position;
        player.weapons[2].Attack(viking, at, from, player.weapons[2], false);
        Assert.Equal(18.5f, viking.health);
        Assert.Equal(new Vector3(0.05f, 0.1f, 0), viking.knockbackVelocity);
        Assert.True(viking.increasingHeight);
        player.weapons[1].Attack(viking, at, from, player.weapons[1], true);
        Assert.Equal(17.5f, viking.health);
        Assert.Equal(new Vector3(0.05f, 0.1f, 0) / 3, viking.knockbackVelocity);
        Assert.False(viking.increasingHeight);
        viking.knockbackable = false;
        player.weapons[2].Attack(viking, at, from, player.weapons[2], true);
        Assert.Equal(new Vector3(0.05f, 0.1f, 0) / 3, viking.knockbackVelocity);
    }

    [Fact]
    public void TargetSwitchesToTheNearerEnemyAndIsClearedOnDeath()
    {
        Player player = Game.Free();
        Enemy first = Game.Spawn("CartoonViking00", -4), nearer = Game.Spawn("CartoonViking00", -5), further = Game.Spawn("CartoonViking01", -3);
        // Engine.Touch raises OnTriggerEnter directly. The target switches to an enemy nearer the
        // player than the current one and ignores one further off. Killing the target with 5
        // damage clears it within 1.1 s.
        Engine.Touch(player.gameObject, first.gameObject, "OnTriggerEnter");
        Engine.Touch(player.gameObject, nearer.gameObject, "OnTriggerEnter");
        Assert.Same(nearer, player.target);
        Engine.Touch(player.gameObject, further.gameObject, "OnTriggerEnter");
        Assert.Same(nearer, player.target);
        nearer.Hit(5);
        Game.Do("wait 1.1");
        Assert.True(player.target is null);
    }

    [Fact]
    public void KilledVikingDropsAnyEntryOfItsWeapons()
    {
        Game.Free();
        var drops = new List<string>();
        for (int i = 0; i < 12; i++)
        {
            Enemy viking = Game.Spawn("CartoonViking00", 10 + i);
            // Cutting each drop list to its first two entries and killing 12 vikings gives exactly
            // 12 axe or sword pickups, at least one a sword, all parented to Overworld. The viking
            // with an empty list adds none and is still destroyed.
            viking.droppedWeapons = viking.droppedWeapons.Take(2).ToArray();
            viking.Hit(5);
        }
        Enemy bare = Game.Spawn("CartoonViking00", 30);
        bare.droppedWeapons = new GameObject[0];
        bare.Hit(5);
        Game.Do("wait 1.1");
        Assert.True(bare == null);
        var names = Engine.SceneObjects().Select(o => o.name).ToList();
        Assert.Equal(12, names.Count(n => n == "Axe_Pickup(Clone)" || n == "Sword_Pickup(Clone)"));
        Assert.Contains("Sword_Pickup(Clone)", names);
        Assert.Equal(Game.Named("Overworld").transform, Game.Named("Sword_Pickup(Clone)").transform.parent);
    }

    [Fact]
    public void NextDecisionRoutesByTheChoiceAndItsCorrectChoices()
    {
        Game.Free();
        var manager = Object.FindObjectOfType<DecisionManager>();
        // Each array is a prompt followed by three choices. Shown reads choiceOne's text, so a1,
        // b1 or c1 tells which array NextDecision put up.
        string[] one = { "P1", "a1", "a2", "a3" }, two = { "P2", "b1", "b2", "b3" }, three = { "P3", "c1", "c2", "c3" };
        string Shown() => manager.choiceOne.GetComponentInChildren<UnityEngine.UI.Text>().text;
        void Next(int choice, int[] correct, string wrong = null, string final = null)
        {
            // choice is private, so it is set by reflection before each call.
            typeof(DecisionManager).GetField("choice", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(manager, choice);
            Game.Call(manager, "NextDecision", one, two, three, correct, wrong, final);
        }
        // With null follow-ups the first array is shown.
        Game.Call(manager, "NextDecision", one, null, null, null, null, null);
        Assert.Equal("a1", Shown());
        // When every choice is correct, choice 3 shows the third array, 2 the second and 1 the
        // first. Choice 2 with only 1 correct still shows the second.
        Next(3, new[] { 1, 2, 3 });
        Assert.Equal("c1", Shown());
        Next(2, new[] { 1, 2, 3 });
        Assert.Equal("b1", Shown());
        Next(1, new[] { 1, 2, 3 });
        Assert.Equal("a1", Shown());
        Next(2, new[] { 1 });
        Assert.Equal("b1", Shown());
        // A correct choice 3 with a final text sets Stage_One.okay after 2.1 s and leaves
        // choseWrong false. Choice 2 with only 1 correct sets choseWrong, and 1.1 s later the text
        // box shows the Continue outcome.
        Next(3, new[] { 3 }, "Wrong", "Okay");
        Game.Do("wait 2.1");
        Assert.True(Object.FindObjectOfType<Stage_One>().okay);
        Assert.False((bool)Game.Field(manager, "choseWrong"));
        Next(2, new[] { 1 }, "Continue");
        Assert.True((bool)Game.Field(manager, "choseWrong"));
        Game.Do("wait 1.1");
        Assert.Equal("Continue forward with haste", manager.textBox.GetComponentInChildren<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void ChoicesEventsAndClosestAreas()
    {
        // Get returns null when a choice is empty, as ChoiceTwo is here. Otherwise it returns the
        // prompt followed by the three choices.
        Assert.Null(new Choices { Prompt = "P", ChoiceOne = "a", ChoiceTwo = "", ChoiceThree = "c" }.Get());
        Assert.Equal(new[] { "P", "a", "b", "c" }, new Choices { Prompt = "P", ChoiceOne = "a", ChoiceTwo = "b", ChoiceThree = "c" }.Get());
        Decision first = new Decision(), last = new Decision();
        Assert.Same(last, new Event { decisions = new[] { first, last } }.GetLastDecision());

        Game.Free();
        var stage = Object.FindObjectOfType<Stage_One>();
        // ClosestArea gives each placement an area x: a portal at 60 gets 50 and a statue at 84
        // gets 95.
        var portal = Object.Instantiate(stage.greenPortal, new Vector3(60f, 0, 0), Quaternion.identity).GetComponent<Portal>();
        var statue = Object.Instantiate(stage.tor, new Vector3(84f, 0, 0), Quaternion.identity).GetComponent<Statue>();
        Assert.Equal(50f, (float)Game.Call(portal, "ClosestArea"));
        Assert.Equal(95f, (float)Game.Call(statue, "ClosestArea"));
    }
}
