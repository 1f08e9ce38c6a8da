using UnityEngine.UI;

// Weapon choice, attacks, spear throw, sword block, vikings, player damage and death
public class CombatTests
{
    /// <summary>
    /// Sets the weapon field directly instead of going through a pickup, then waits 0.02 s, one
    /// engine frame, before handing the player back.
    /// </summary>
    private static Player Armed(Player.eWeapon weapon)
    {
        Player player = Game.Free();
        player.weapon = weapon;
        Game.Do("wait 0.02");
        return player;
    }

    [Fact]
    public void ChoosingAWeaponBringsTheVikingsAndThenTheStatue()
    {
        Player player = Game.Free();
        Game.Do("touch Player PickWeapon", "wait 1.6", "tap Escape", "wait 2.1");
        Assert.True(Game.Named("ChooseText").activeSelf);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("DeadAlly").Length);
        // Tapping E before touching any dead ally's weapon picks nothing up, so the player stays
        // unarmed.
        Game.Do("tap E");
        Assert.Equal(Player.eWeapon.none, player.weapon);
        Game.Do("touch Player Dead_Axe");
        Assert.Equal("<color=black><b>AXE</b>\n<color=blue><size=2.5><i>E to pickup</color></size></i>", Object.FindObjectOfType<TMPro.TextMeshPro>().text);
        // Holding E starts the pickup clip within one frame; the weapon itself is checked only
        // after E is released and 0.1 s more has passed.
        Game.Do("press E", "wait 0.02");
        Assert.Equal("Player_PickUp_1_Axe", Game.Of<Animator>("Player").currentState);
        Game.Do("release E", "wait 0.1");
        Assert.Equal(Player.eWeapon.axe, player.weapon);
        Assert.Empty(GameObject.FindGameObjectsWithTag("DeadAlly"));
        Game.Do("wait 3.7");
        Assert.Null(Game.Named("ChooseText"));
        var stage = Object.FindObjectOfType<Stage_One>();
        Assert.Equal(-6.75f, stage.shipBlocker.transform.position.x);
        Assert.Equal(new[] { -7f, -2.5f }, Game.Vikings.Select(v => v.transform.position.x));
        Statue tor = Game.Of<Statue>("Tor(Clone)");
        Assert.False(tor.canActivate);
        // Both vikings must fall before Tor becomes activatable; 1.1 s after the kills it is, and
        // 3 s later its line is in the dialogue.
        foreach (Enemy viking in Game.Vikings) viking.Hit(5);
        Game.Do("wait 1.1");
        Assert.True(tor.canActivate);
        Game.Do("wait 3");
        Assert.Equal("The statue of Tor. It will take me below.", Game.DialogueText);
        Game.Do("tap Escape", "wait 0.1", "touch Player Parkour", "wait 1.1");
        Assert.True(player.inCutscene);
        Assert.True(Game.DialogueOpen);
    }

    [Fact]
    public void AttacksHitTheTargetInRangeOncePerDelay()
    {
        Player player = Armed(Player.eWeapon.axe);
        Enemy viking = Game.Spawn("CartoonViking00", -5);
        viking.health = 10;
        // Health trace across this test: axe light hit 10 → 9, axe heavy hit (Mouse1, prepare
        // clip) 9 → 7, sword on Mouse0 7 → 5 in the heavy-attack state, spear on Mouse0 5 → 4.25
        // in the light-attack state.
        Game.Do("touch Player CartoonViking00(Clone)", "tap Mouse0");
        Assert.Equal("Player_Light_1_Axe", Game.Of<Animator>("Player").currentState);
        // The tap right after AnimationDone leaves the player idle with health still 9, so no
        // second attack starts inside the delay.
        Game.Do("send Player AttackTarget", "send Player AnimationDone", "tap Mouse0");
        Assert.Equal(9f, viking.health);
        Assert.Equal(Player.eState.idle, player.state);
        Game.Do("wait 0.5", "tap Mouse1");
        Assert.Equal("Player_Prepare_1_Axe", Game.Of<Animator>("Player").currentState);
        Game.Do("send Player AttackTarget", "send Player AnimationDone");
        Assert.Equal(7f, viking.health);

        // The weapon is switched by field; each 1.2 s wait lets the previous attack's delay pass
        // before the next Mouse0 tap.
        player.weapon = Player.eWeapon.sword;
        Game.Do("wait 1.2", "tap Mouse0", "send Player AttackTarget");
        Assert.Equal(Player.eState.heavyAttack, player.state);
        Assert.Equal(5f, viking.health);
        player.weapon = Player.eWeapon.spear;
        Game.Do("send Player AnimationDone", "wait 1.2", "tap Mouse0", "send Player AttackTarget");
        Assert.Equal(Player.eState.lightAttack, player.state);
        Assert.Equal(4.25f, viking.health);
    }

    [Fact]
    public void ThrownSpearFliesHitsAndLeavesAPickupOnEitherSide()
    {
        Player player = Armed(Player.eWeapon.spear);
        Enemy viking = Game.Spawn("CartoonViking00", 0);
        viking.health = 10;
        // Throwing with Mouse1 empties the player's hand and spawns Spear_Right(Clone) with x
        // between -5 and -4.8.
        Game.Do("tap Mouse1");
        Assert.Equal(Player.eWeapon.none, player.weapon);
        GameObject spear = Game.Named("Spear_Right(Clone)");
        float x = spear.transform.position.x;
        Assert.InRange(x, -5f, -4.8f);
        Game.Do("wait 0.5");
        // Flight check: after 0.5 s the spear has moved 8 × 0.5 = 4 units toward larger x, matched
        // to 2 decimal places.
        Assert.Equal(x + 8 * 0.5f, spear.transform.position.x, 2);
        Game.Do("collide Spear_Right(Clone) CartoonViking00(Clone)", "wait 0.02");
        // The spear hit costs 1.5 health (10 → 8.5) and leaves a SpearItem pickup facing right
        // (flipX false).
        Assert.Equal(8.5f, viking.health);
        // Uses == rather than Assert.Null because the reference still exists; Object's overloaded
        // == reports a destroyed object as equal to null.
        Assert.True(spear == null);
        Assert.False(Game.Of<SpriteRenderer>("SpearItem").flipX);
        Game.Do("tap E", "touch SpearItem Hit", "tap E", "wait 0.02");
        Assert.Equal(Player.eWeapon.spear, player.weapon);
        Assert.Null(Game.Named("Spear_Pickup(Clone)"));

        // After holding A for 0.1 s the next throw goes left, spawning Spear_Left(Clone) 1 to 1.2
        // units left of the player.
        Game.Do("press A", "wait 0.1", "release A", "tap Mouse1");
        Assert.InRange(Game.Named("Spear_Left(Clone)").transform.position.x, player.transform.position.x - 1.2f, player.transform.position.x - 1f);
        Game.Do("wait 0.2", "collide Spear_Left(Clone) Environment", "wait 0.02");
        Assert.True(Game.Of<SpriteRenderer>("SpearItem").flipX);
        // A spear that lands in Environment leaves a flipped pickup and costs the viking nothing,
        // so health stays at 8.5.
        Assert.Equal(8.5f, viking.health);
    }

    [Fact]
    public void SwordBlocksUntilReleaseOrItsDurationThenCoolsDown()
    {
        Player player = Armed(Player.eWeapon.sword);
        Enemy viking = Game.Spawn("CartoonViking00", -5);
        // While Mouse1 is held with the sword the block clip plays, and a viking's hit leaves
        // health at 10.
        Game.Do("press Mouse1", "wait 0.02");
        Assert.Equal("Player_Block_1_Sword", Game.Of<Animator>("Player").currentState);
        player.DamagePlayer(viking);
        Assert.Equal(10f, player.health);
        Game.Do("release Mouse1", "wait 0.02");
        Assert.False(player.invincible);
        // Timeline: pressing again 0.5 s after release gives no invincibility, but another 0.5 s
        // later it does, so the cooldown ends between those two waits. Held for 1.1 s, the block
        // then ends by itself, with blockDone ≈ blockStart + blockDuration to 1 decimal place.
        Game.Do("wait 0.5", "press Mouse1", "wait 0.02");
        Assert.False(player.invincible);
        Game.Do("release Mouse1", "wait 0.5", "press Mouse1", "wait 0.02");
        Assert.True(player.invincible);
        Game.Do("wait 1.1");
        Assert.False(player.invincible);
        Assert.Equal(player.blockStart + player.blockDuration, player.blockDone, 1);
    }

    [Fact]
    public void HitVikingIsKnockedBackDazedReadiesAndRunsAtThePlayer()
    {
        Player player = Game.Free();
        Enemy viking = Game.Spawn("CartoonViking00", -2);
        viking.health = 3;
        Game.Do("wait 0.5");
        Assert.Equal(-2f, viking.transform.position.x);
        Assert.Equal("CartoonViking_Idle_1_1", Game.Of<Animator>("CartoonViking00(Clone)").currentState);
        // Calls the first weapon's Attack directly, with no input, to put the viking into
        // knockback.
        player.weapons[0].Attack(viking, viking.transform.position, player.transform.position, player.weapons[0]);
        Assert.Equal(Enemy.eState.knockback, viking.state);
        Game.Do("wait 0.3");
        Assert.True(viking.transform.position.x > -2f);
        Assert.Equal(2, viking.currentPose);
        Assert.Equal("CartoonViking_Ready_1_1", Game.Of<Animator>("CartoonViking00(Clone)").currentState);
        // Once the ready clip ends (AnimationDone sent by hand) the viking runs. 8 s of running
        // brings it to attack, and its DamagePlayer message leaves the player at 9 health.
        Game.Do("wait 0.8", "send CartoonViking00(Clone) AnimationDone", "wait 0.5");
        Assert.Equal(Enemy.eState.move, viking.state);
        Assert.Equal("CartoonViking_Run_0_2", Game.Of<Animator>("CartoonViking00(Clone)").currentState);
        Game.Do("wait 8");
        Assert.Equal(Enemy.eState.attack, viking.state);
        Game.Do("send CartoonViking00(Clone) DamagePlayer");
        Assert.Equal(9f, player.health);

        // Death: its clip, then removed 1 s later
        viking.Hit(5);
        Assert.Equal("CartoonViking_Death_0_2", Game.Of<Animator>("CartoonViking00(Clone)").currentState);
        // The 0.9 s and 0.2 s waits bracket that second: the viking is still present at 0.9 s and
        // gone by 1.1 s.
        Game.Do("wait 0.9");
        Assert.NotNull(Game.Named("CartoonViking00(Clone)"));
        Game.Do("wait 0.2");
        Assert.Null(Game.Named("CartoonViking00(Clone)"));

        // A second viking that touches KillZone is gone within one frame, leaving Game.Vikings
        // empty.
        Game.Spawn("CartoonViking01", 10);
        Game.Do("touch CartoonViking01(Clone) KillZone", "wait 0.02");
        Assert.Empty(Game.Vikings);
    }

    [Fact]
    public void DetectionZoneReadiesOnlyAVertViking()
    {
        Game.Free();
        Enemy viking = Game.Spawn("CartoonViking01", 20);
        // Same zone contact, two enemy types. A cartoonViking keeps pose 1 and stays idle for 1 s.
        // A vert switches to pose 2 and the ready clip within one frame, then moves toward smaller
        // x after AnimationDone.
        viking.enemyType = Enemy.eType.cartoonViking;
        Game.Do("touch Player DetectionZone", "wait 1");
        Assert.Equal(1, viking.currentPose);
        Assert.Equal(Enemy.eState.idle, viking.state);

        viking.enemyType = Enemy.eType.vert;
        Game.Do("touch Player DetectionZone", "wait 0.02");
        Assert.Equal(2, viking.currentPose);
        Assert.Equal("CartoonViking_Ready_1_1", viking.GetComponent<Animator>().currentState);
        Game.Do("wait 0.8", "send CartoonViking01(Clone) AnimationDone", "wait 0.1");
        Assert.Equal(Enemy.eState.move, viking.state);
        Assert.True(viking.transform.position.x < 20f);
    }

    [Fact]
    public void HitLowersHealthAndBarFlashesAndDeathReloadsTheMenu()
    {
        Player player = Game.Free();
        Enemy viking = Game.Spawn("CartoonViking00", -5);
        viking.attackDamage = 4;
        // Damage arithmetic: attackDamage 4 takes health 10 → 6 and the bar to 6 / 10 = 0.6. The
        // bar turns red, and a Splatter copy is parented under Environment.
        player.DamagePlayer(viking);
        Assert.Equal(6f, player.health);
        Assert.Equal(0.6f, Game.Of<Image>("HealthBar").fillAmount, 3);
        Assert.Equal(Color.red, Game.Of<Image>("HealthBar").color);
        Assert.Equal(Game.Named("Environment").transform, Game.Named("Splatter(Clone)").transform.parent);
        Assert.True(player.playerHit.isPlaying);
        // Within 0.1 s the hit has pushed the player below x -6 and set its sprite's red channel
        // to 0.5.
        Game.Do("wait 0.1");
        Assert.True(player.transform.position.x < -6f);
        Assert.Equal(0.5f, Game.Of<SpriteRenderer>("Player").color.r);
        // A hit right after the first leaves health at 6; 1 s later the bar is white again.
        player.DamagePlayer(viking);
        Assert.Equal(6f, player.health);
        Game.Do("wait 1");
        Assert.Equal(Color.white, Game.Of<Image>("HealthBar").color);
        player.DamagePlayer(viking);
        Game.Do("wait 1.1");
        player.DamagePlayer(viking);
        Assert.True(player.dead);
        Assert.Equal(0f, Game.Of<Image>("HealthBar").fillAmount);
        Assert.Equal("Player_Death_1_None", Game.Of<Animator>("Player").currentState);
        Assert.True(player.playerDied.isPlaying);
        Game.Do("wait 2.9");
        Assert.Equal(1, Engine.sceneIndex);
        Game.Do("wait 0.2");
        Assert.Equal(0, Engine.sceneIndex);
    }

    [Fact]
    public void KillZoneAndLavaKillButNotOnceTheBossIsOut()
    {
        Player player = Game.Free();
        Game.Do("touch Player KillZone");
        Assert.True(player.dead);
        Game.Do("wait 3.1");
        Assert.Equal(0, Engine.sceneIndex);

        player = Game.Free();
        // The agility map is instantiated to bring its Lava into the scene. With bossSpawned set,
        // a lava death still leaves scene 1 after 3.1 s, where the KillZone case had already gone
        // to 0.
        Object.Instantiate(Object.FindObjectOfType<Stage_One>().agilityMap);
        player.bossSpawned = true;
        Game.Do("wait 0.02", "touch Lava Player", "wait 3.1");
        Assert.True(player.dead);
        Assert.Equal(1, Engine.sceneIndex);
    }
}
