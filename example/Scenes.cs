// Builds scene 0 (the main menu) and scene 1 (the stage) in code, as Unity would load them from the
// project's scene files: every object, tag, prefab, dialogue and decision that the scripts find, name or
// are handed, in its plainest working form. Art is left blank: a sprite, clip or sound is a name.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// This one array is assigned by reference to every portal and statue that PortalPrefab and
    /// StatuePrefab build, so a change to an element reaches all of them.
    /// </summary>
    private static readonly float[] areaPositions = { 0f, 28f, 50f, 72.5f, 95f };

    /// <summary>
    /// Index 0 builds only the menu's Transition object. Every other index, not just 1, builds the
    /// stage.
    /// </summary>
    public static void Build(int index)
    {
        if (index == 0) Transition();
        else Stage();
    }

    /// <summary>
    /// Parenting comes before the position, so x and y are local to the parent. Activation comes
    /// last, so an object made with active false, like the underworld or a cutscene camera, is
    /// built hidden.
    /// </summary>
    private static GameObject Obj(string name, float x = 0, float y = 0, GameObject parent = null, string tag = null, bool active = true)
    {
        var o = new GameObject(name);
        if (tag != null) o.tag = tag;
        if (parent != null) o.transform.SetParent(parent.transform);
        o.transform.localPosition = new Vector3(x, y, 0);
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// A bare named object passed through Engine.Prefab. The stage hands these to its scripts'
    /// fields as templates.
    /// </summary>
    private static GameObject Prefab(string name) => Engine.Prefab(new GameObject(name));

    /// <summary>
    /// The clip is only a name. The source is added but not started, so list shows it only after a
    /// script plays it.
    /// </summary>
    private static AudioSource Sound(GameObject o, string clip)
    {
        var source = o.AddComponent<AudioSource>();
        source.clip = new AudioClip(clip);
        return source;
    }

    private static Text Label(GameObject o, string text)
    {
        var label = o.AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Dialogue Talk(string name, params string[] sentences) => new Dialogue { name = name, sentences = sentences };

    /// <summary>
    /// Every part defaults to an empty string, so Ask() is the empty prompt used by steps that only
    /// hold the outcome of a choice.
    /// </summary>
    private static Choices Ask(string prompt = "", string one = "", string two = "", string three = "") =>
        new Choices { Prompt = prompt, ChoiceOne = one, ChoiceTwo = two, ChoiceThree = three };

    /// <summary>
    /// Fills every gap so that no Decision field is null. Missing second and third choices become
    /// Ask(), a missing correct list becomes an empty array, and wrong and final default to empty
    /// strings.
    /// </summary>
    private static Decision Step(Choices one, Choices two = null, Choices three = null, int[] correct = null, string wrong = "", string final = "") =>
        new Decision { choiceOneCorrect = one, choiceTwoCorrect = two ?? Ask(), choiceThreeCorrect = three ?? Ask(), correctChoices = correct ?? new int[0], wrongChoice = wrong, finalChoice = final };

    private static void Transition()
    {
        var transition = Obj("Transition");
        transition.AddComponent<Animator>();
        transition.AddComponent<Transition>();
    }

    private static void Stage()
    {
        var environment = Obj("Environment");
        var overworld = Obj("Overworld");
        // The underworld starts inactive, so Host.Show reports overworld until a script switches
        // the two.
        var underworld = Obj("Underworld", active: false);
        // One TextMeshPro label template is given as the menu to every pickup, dead ally, portal
        // and statue.
        var labelPrefab = Prefab("Label");
        labelPrefab.AddComponent<TextMeshPro>();
        var splatter = Prefab("Splatter");

        // The player, its weapons (in the order of Player.eWeapon) and the thrown spears
        var p = Obj("Player", -6, 0, tag: "Player");
        // The player starts at x -6 on the y = 0 floor, the same x the main camera starts at.
        var player = p.AddComponent<Player>();
        Body(p);
        player.overworldFeet = Sound(p, "OverworldFeet");
        player.underworldFeet = Sound(p, "UnderworldFeet");
        player.playerHit = Sound(p, "PlayerHit");
        player.playerDied = Sound(p, "PlayerDied");
        player.weaponSwing = Sound(p, "WeaponSwing");
        player.speed = 3f;
        player.sprintSpeed = 5f;
        player.jumpTime = 0.3f;
        player.jumpPower = 0.1f;
        player.speedWhileAttacking = 1f;
        player.throwSpeed = 8f;
        player.splatter = splatter;
        player.overworld = overworld;
        player.underworld = underworld;
        // A separate child tagged Hit with its own collider, apart from the body collider that
        // Body adds.
        Obj("Hit", parent: p, tag: "Hit").AddComponent<BoxCollider>();
        // Weapon takes damage, attack speed and range in that order. The range sizes the hit box:
        // the spear's 1.6 gives a box 1.6 wide, centred 0.8 ahead.
        player.weapons = new[]
        {
            Weapon(p, "None", 0.5f, 0.6f, 0.6f),
            Weapon(p, "Axe", 1f, 1f, 1.2f),
            Weapon(p, "Spear", 0.75f, 0.8f, 1.6f),
            Weapon(p, "Sword", 1f, 1.2f, 1.2f),
        };

        GameObject axePickup = PickupPrefab("Axe_Pickup", "AxeItem", Pickup.eType.axe, labelPrefab);
        GameObject spearPickup = PickupPrefab("Spear_Pickup", "SpearItem", Pickup.eType.spear, labelPrefab);
        GameObject swordPickup = PickupPrefab("Sword_Pickup", "SwordItem", Pickup.eType.sword, labelPrefab);
        // Both spear templates share the spear pickup and weapons[2], the Spear entry. They differ
        // only in throwRight.
        player.spear_right = SpearPrefab("Spear_Right", true, spearPickup, player.weapons[2]);
        player.spear_left = SpearPrefab("Spear_Left", false, spearPickup, player.weapons[2]);

        // Vikings and the spawners that hold them
        var droppedWeapons = new[] { axePickup, swordPickup, null };
        // Both ordinary vikings share the same drop array, and the boss gets a one-element array
        // holding only null. Only CartoonViking01 is vert. The boss has health 20 and cannot be
        // knocked back.
        var vikings = new[]
        {
            Viking("CartoonViking00", false, 1f, true, splatter, droppedWeapons),
            Viking("CartoonViking01", true, 1f, true, splatter, droppedWeapons),
            Viking("CartoonVikingBoss", false, 20f, false, splatter, new GameObject[] { null }),
        };
        // The main spawner holds all three vikings, boss included, and is shared by the player and
        // the stage. The boss spawner holds only the boss, and its object is the one the decisions
        // get as vikingBoss.
        var spawner = Prefab("EnemySpawner").AddComponent<Enemy>();
        spawner.enemies = vikings;
        player.enemy = spawner;
        var bossSpawner = Prefab("BossSpawner").AddComponent<Enemy>();
        bossSpawner.enemies = new[] { vikings[2] };

        // Cameras
        var mainCamera = Obj("Main Camera");
        // The camera starts at the player's x, -6, and 10 back on z.
        mainCamera.transform.localPosition = new Vector3(-6, 0, -10);
        mainCamera.AddComponent<Camera>();
        var cameraMove = mainCamera.AddComponent<CameraMove>();
        cameraMove.areaNames = new[] { "Area01", "Area02", "Area03", "Area04", "Area05", "Area06" };
        // These six points pair by index with areaNames. The trigger loop below also uses them to
        // place Area0i at the x of point i-1, so Area02 sits at 15.73 and Area06 at 80.
        cameraMove.cameraPoints = new[] { 0f, 15.73f, 28f, 40f, 60f, 80f }.Select(x => new Vector3(x, 0, -10)).ToArray();
        cameraMove.interpolant = 0.1f;
        // The cutscene cameras start inactive. The first three carry a DialogueTrigger; the two
        // world-switch cameras have no dialogue, and each sits under its own parent object.
        var intro = CutsceneCamera("Intro", Talk("Ragnar", "The storm took our ship and my brothers.", "Odin's trials wait beyond the shore."));
        var pickWeapon = CutsceneCamera("PickWeapon", Talk("Ragnar", "My fallen brothers left their weapons.", "I must choose one."));
        var agilityCam = CutsceneCamera("AgilityCam", Talk("Odin", "The lava rises. Run!"));
        var overToUnder = CutsceneCamera("OverToUnder", null, Obj("OverToUnderParent"));
        var underToOver = CutsceneCamera("UnderToOver", null, Obj("UnderToOverParent"));

        // Dialogue box and decisions
        var dialogueBox = Obj("DialogueBox");
        // Both texts are children of DialogueBox, and the box's Animator is the one whose IsOpen
        // flag Host.Show checks before printing the dialogue.
        var dialogueManager = Obj("DialogueManager").AddComponent<DialogueManager>();
        dialogueManager.nameText = Label(Obj("DialogueName", parent: dialogueBox), "");
        dialogueManager.dialogueText = Label(Obj("DialogueText", parent: dialogueBox), "");
        dialogueManager.animator = dialogueBox.AddComponent<Animator>();
        Obj("BridgeKeeper", 52.93f, 1f).AddComponent<Animator>();
        var decisionsParent = Obj("Decisions");
        decisionsParent.AddComponent<Animator>();
        var decisions = Obj("DecisionManager").AddComponent<DecisionManager>();
        decisions.decisionsParent = decisionsParent;
        // The text box starts hidden. Its Prompt child is the first Text under it, and Host.Show
        // prints that as the question.
        decisions.textBox = Obj("TextBox", parent: decisionsParent, active: false);
        decisions.textBox.AddComponent<Image>();
        Label(Obj("Prompt", parent: decisions.textBox), "");
        // Each button starts hidden and has one Text child for its answer, which Host.Show reads
        // while the button is active.
        decisions.choiceOne = ChoiceButton("ChoiceOne", decisionsParent);
        decisions.choiceTwo = ChoiceButton("ChoiceTwo", decisionsParent);
        decisions.choiceThree = ChoiceButton("ChoiceThree", decisionsParent);
        decisions.congrats = Obj("Congrats", active: false);
        Label(decisions.congrats, "Congratulations! You have earned your seat in Valhalla.");
        decisions.backToMainMenu = Obj("BackToMainMenu", active: false);
        decisions.backToMainMenu.AddComponent<BacktoMainMenu>();
        // The spawner's object, not its Enemy component.
        decisions.vikingBoss = bossSpawner.gameObject;
        decisions.explode = Prefab("Explosion");
        decisions.fire = Prefab("Fire");
        decisions.lightning = Prefab("LightningStrike");
        // All four decision sounds sit on the DecisionManager's own object.
        decisions.thunder = Sound(decisions.gameObject, "Thunder");
        decisions.explosion = Sound(decisions.gameObject, "Explosion");
        decisions.fireSound = Sound(decisions.gameObject, "Fire");
        decisions.wilhelm = Sound(decisions.gameObject, "Wilhelm");
        decisions.eventList = Events();

        // Triggers
        for (int i = 1; i <= 6; i++)
        {
            // i runs from 1 to 6, so the triggers are named Area01 to Area06. DialogueTriggers go
            // only on 1, 3, 5 and 6.
            var area = Obj("Area0" + i, cameraMove.cameraPoints[i - 1].x, tag: "TriggerArea");
            area.AddComponent<BoxCollider>();
            if (i == 1) area.AddComponent<DialogueTrigger>().dialogue = Talk("Ragnar", "The statue of Tor. It will take me below.");
            if (i == 3) area.AddComponent<DialogueTrigger>().dialogue = Talk("Ragnar", "The edge of the cliff. I must find another way.");
            if (i == 5) area.AddComponent<DialogueTrigger>().dialogue = Talk("Odin", "Two trials stand before you.");
            if (i == 6) area.AddComponent<DialogueTrigger>().dialogue = Talk("Odin", "Agility first, then wisdom.");
        }
        // Four Monologue trigger colliders, at x 30, 50, 70 and 95.
        foreach (var (name, x) in new[] { ("Parkour", 30f), ("Bridge", 50f), ("Trials", 70f), ("Valhalla", 95f) })
            Obj(name, x, tag: "Monologue").AddComponent<BoxCollider>();
        // Find works here only because the loop above has just made Parkour. It is the only
        // Monologue trigger that gets a dialogue.
        GameObject.Find("Parkour").AddComponent<DialogueTrigger>().dialogue = Talk("Ragnar", "A spear could carry me across the gap.");
        // The weapon cutscene trigger sits at x -3, between the player's start at -6 and the dead
        // allies at 1 to 3.
        Obj("PickWeapon", -3, tag: "Cutscene").AddComponent<BoxCollider>();
        // Five below the y = 0 floor that the character controller stands on.
        Obj("KillZone", 0, -5).AddComponent<BoxCollider>();
        // Unlike PickupPrefab, these put the Pickup on the tagged object itself, with no parent
        // around it.
        DeadAlly("Dead_Axe", 1f, Pickup.eType.axe, labelPrefab);
        DeadAlly("Dead_Spear", 2f, Pickup.eType.spear, labelPrefab);
        DeadAlly("Dead_Sword", 3f, Pickup.eType.sword, labelPrefab);

        // The stage: Stage_One and CutScenes with what the Inspector hands them
        var stageObject = Obj("Stage");
        // Stage_One and CutScenes share the Stage object. It also gets an AudioSource with a
        // Thunder clip, separate from the two clips in stage.thunder.
        var stage = stageObject.AddComponent<Stage_One>();
        var cutScenes = stageObject.AddComponent<CutScenes>();
        Sound(stageObject, "Thunder");
        cutScenes.mainCamera = mainCamera;
        cutScenes.cameras = new[] { intro, pickWeapon, agilityCam, overToUnder, underToOver };
        cutScenes.player = player;
        stage.thunder = new[] { new AudioClip("Thunder0"), new AudioClip("Thunder1") };
        stage.Player = p;
        stage.pickWeapon = pickWeapon;
        stage.agilityCam = agilityCam;
        stage.chooseText = Obj("ChooseText", active: false);
        stage.chooseText.AddComponent<Animator>();
        Label(stage.chooseText, "Choose your weapon");
        stage.trialsOfOdin = Obj("TrialsOfOdin", active: false);
        Label(stage.trialsOfOdin, "The Trials of Odin");
        stage.blocker = Prefab("Blocker");
        stage.blocker.AddComponent<BoxCollider>();
        stage.lightning = new[] { Prefab("Lightning0"), Prefab("Lightning1") };
        stage.enemy = spawner;
        stage.mainCamera = mainCamera.GetComponent<Camera>();
        stage.overworld = overworld;
        stage.underworld = underworld;
        GameObject overWater = Prefab("OverToUnderWater"), underWater = Prefab("UnderToOverWater");
        // Both portals are non-exit portals. The loop below gives each one references to both.
        stage.greenPortal = PortalPrefab(Prefab("GreenPortal"), Portal.ePortal.green, false, labelPrefab, overWater, underWater);
        stage.purplePortal = PortalPrefab(Prefab("PurplePortal"), Portal.ePortal.purple, false, labelPrefab, overWater, underWater);
        foreach (var portal in new[] { stage.greenPortal, stage.purplePortal })
        {
            portal.GetComponent<Portal>().greenPortal = stage.greenPortal;
            portal.GetComponent<Portal>().purplePortal = stage.purplePortal;
        }
        stage.agilityMap = Prefab("Agility_Map");
        stage.agilityMap.transform.localPosition = new Vector3(72.5f, 0, 0);
        // The lava is a child of the agility map at local x -12, with a Rigidbody and a collider
        // beside MovingLava.
        var lava = Obj("Lava", -12, 0, stage.agilityMap);
        lava.AddComponent<MovingLava>();
        lava.AddComponent<Rigidbody>();
        lava.AddComponent<BoxCollider>();
        // The agility exit is a green exit portal: its green reference is itself and its purple
        // one is the stage's purple portal. The wisdom exit mirrors this, with purple pointing at
        // itself and green at the stage's green portal.
        var agilityExit = PortalPrefab(Obj("AgilityExit", 20, 0, stage.agilityMap), Portal.ePortal.green, true, labelPrefab, overWater, underWater);
        agilityExit.GetComponent<Portal>().greenPortal = agilityExit;
        agilityExit.GetComponent<Portal>().purplePortal = stage.purplePortal;
        stage.wisdomMap = Prefab("Wisdom_Map");
        stage.wisdomMap.transform.localPosition = new Vector3(78.5f, 0, 0);
        var wisdomExit = PortalPrefab(Obj("WisdomExit", 20, 0, stage.wisdomMap), Portal.ePortal.purple, true, labelPrefab, overWater, underWater);
        wisdomExit.GetComponent<Portal>().greenPortal = stage.greenPortal;
        wisdomExit.GetComponent<Portal>().purplePortal = wisdomExit;
        stage.axe = DropPrefab("Drop_Axe");
        stage.spear = DropPrefab("Drop_Spear");
        stage.sword = DropPrefab("Drop_Sword");
        // Tor is a template. Odin is placed in the underworld at local x 5 and is the only statue
        // built with canActivate set.
        stage.tor = StatuePrefab(Prefab("Tor"), Statue.eStatue.tor, labelPrefab, overWater, underWater);
        stage.odin = StatuePrefab(Obj("Odin", 5, 0, underworld), Statue.eStatue.odin, labelPrefab, overWater, underWater);
        stage.odin.GetComponent<Statue>().canActivate = true;

        // The health bar, the menu transition and the ambience
        var healthBar = Obj("HealthBar");
        // The Image must share the object with HealthBarHandler, which takes it in Awake.
        // Host.Show reads this same Image for the fill.
        healthBar.AddComponent<Image>();
        healthBar.AddComponent<HealthBarHandler>();
        // Scene 1 gets its own Transition object too, built the same way as in scene 0.
        Transition();
        var clouds = Obj("Clouds").AddComponent<CloudMovement>();
        clouds.clouds = new[] { Cloud("Cloud0"), Cloud("Cloud1"), Cloud("Cloud2") };
        Obj("Rain", -6, 5).AddComponent<RainFollow>();
        // The music source sits on the zone's own object at x 20.
        var music = Obj("MusicZone", 20).AddComponent<MusicControl>();
        music.music = Sound(music.gameObject, "Music");
    }

    // What the player and the vikings move, animate and collide with
    private static void Body(GameObject o)
    {
        o.AddComponent<CharacterController>();
        o.AddComponent<Animator>();
        o.AddComponent<SpriteRenderer>();
        o.AddComponent<BoxCollider>();
    }

    /// <summary>
    /// Each weapon is a child of the player. The hit box is range wide and centred at range / 2, so
    /// it runs forward from the weapon's origin; the axe's 1.2 gives a box centred at 0.6.
    /// Knockback values are the same for all four weapons. Throw and parry are chosen by name: only
    /// Spear throws and only Sword parries.
    /// </summary>
    private static Weapon Weapon(GameObject player, string name, float damage, float attackSpeed, float range)
    {
        var weapon = Obj(name, parent: player).AddComponent<Weapon>();
        weapon.attackDamage = damage;
        weapon.attackSpeed = attackSpeed;
        weapon.attackRangeSize = new Vector3(range, 1, 1);
        weapon.attackRangeCenter = new Vector3(range / 2, 0, 0);
        weapon.knockbackSpeed = 0.05f;
        weapon.knockbackDuration = 0.3f;
        weapon.knockupHeight = 0.2f;
        weapon.throwable = name == "Spear";
        weapon.parry = name == "Sword";
        return weapon;
    }

    // A pickup prefab whose child holds the Pickup, so that taking it removes the parent
    private static GameObject PickupPrefab(string name, string item, Pickup.eType type, GameObject label)
    {
        // The Pickup, sprite and collider go on the child named for the item, for example AxeItem
        // under Axe_Pickup.
        var prefab = Prefab(name);
        var child = Obj(item, parent: prefab);
        child.AddComponent<SpriteRenderer>();
        child.AddComponent<BoxCollider>();
        var pickup = child.AddComponent<Pickup>();
        pickup.type = type;
        pickup.menu = label;
        pickup.yOffset = 1f;
        return prefab;
    }

    private static void DeadAlly(string name, float x, Pickup.eType type, GameObject label)
    {
        var ally = Obj(name, x, tag: "DeadAlly");
        ally.AddComponent<BoxCollider>();
        var pickup = ally.AddComponent<Pickup>();
        pickup.type = type;
        pickup.menu = label;
        pickup.yOffset = 1f;
    }

    private static GameObject SpearPrefab(string name, bool right, GameObject pickup, Weapon spear)
    {
        var prefab = Prefab(name);
        prefab.AddComponent<Rigidbody>();
        var thrown = prefab.AddComponent<ThrownSpear>();
        thrown.throwRight = right;
        thrown.spearPickup = pickup;
        thrown.weapon = spear;
        return prefab;
    }

    /// <summary>
    /// Every viking is a template tagged CartoonViking with the same Body parts as the player.
    /// Attack damage follows knockbackable: 1 when it can be knocked back, 4 when not. Only vert
    /// vikings get the vert type and a DetectionZone child.
    /// </summary>
    private static GameObject Viking(string name, bool vert, float health, bool knockbackable, GameObject splatter, GameObject[] drops)
    {
        var viking = Prefab(name);
        viking.tag = "CartoonViking";
        var enemy = viking.AddComponent<Enemy>();
        Body(viking);
        enemy.enemyHit = Sound(viking, "EnemyHit");
        enemy.enemyDeath = Sound(viking, "EnemyDeath");
        enemy.weaponSwing = Sound(viking, "EnemySwing");
        enemy.splatter = splatter;
        enemy.droppedWeapons = drops;
        enemy.health = health;
        enemy.knockbackable = knockbackable;
        enemy.attackDamage = knockbackable ? 1f : 4f;
        enemy.dealtSpeed = 0.05f;
        enemy.dealtDuration = 0.3f;
        enemy.dealtHeight = 0.2f;
        if (vert)
        {
            enemy.enemyType = global::Enemy.eType.vert;
            Obj("DetectionZone", parent: viking, tag: "DetectionZone").AddComponent<BoxCollider>();
        }
        return viking;
    }

    private static GameObject CutsceneCamera(string name, Dialogue dialogue, GameObject parent = null)
    {
        // Obj's position is replaced with local (0, 0, -10), which keeps the camera 10 back from
        // its parent.
        var camera = Obj(name, 0, 0, parent, active: false);
        camera.transform.localPosition = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<Animator>();
        if (dialogue != null) camera.AddComponent<DialogueTrigger>().dialogue = dialogue;
        return camera;
    }

    private static GameObject ChoiceButton(string name, GameObject parent)
    {
        var button = Obj(name, parent: parent, active: false);
        Label(Obj("Text", parent: button), "");
        return button;
    }

    private static GameObject PortalPrefab(GameObject o, Portal.ePortal kind, bool exit, GameObject label, GameObject overWater, GameObject underWater)
    {
        o.AddComponent<Animator>();
        o.AddComponent<BoxCollider>();
        var portal = o.AddComponent<Portal>();
        portal.portal = kind;
        portal.exitPortal = exit;
        portal.menu = label;
        // Portals use a yOffset of 1.5, between the pickups' 1 and the statues' 2.
        portal.yOffset = 1.5f;
        portal.areaPositions = areaPositions;
        portal.overToUnder = overWater;
        portal.underToOver = underWater;
        return o;
    }

    private static GameObject StatuePrefab(GameObject o, Statue.eStatue kind, GameObject label, GameObject overWater, GameObject underWater)
    {
        o.AddComponent<BoxCollider>();
        var statue = o.AddComponent<Statue>();
        statue.statue = kind;
        statue.menu = label;
        statue.yOffset = 2f;
        statue.areaPositions = areaPositions;
        statue.overToUnder = overWater;
        statue.underToOver = underWater;
        return o;
    }

    private static GameObject DropPrefab(string name)
    {
        var drop = Prefab(name);
        // Each drop is a template with a Rigidbody, a sprite and DroppedWeapons.
        drop.AddComponent<Rigidbody>();
        drop.AddComponent<SpriteRenderer>();
        drop.AddComponent<DroppedWeapons>();
        return drop;
    }

    private static GameObject Cloud(string name)
    {
        var cloud = Prefab(name);
        cloud.AddComponent<Rigidbody2D>();
        cloud.AddComponent<CloudDestroy>();
        return cloud;
    }

    // Events 0 to 6: the bridge keeper, the wisdom trial's start, one for each weapon that falls, and Valhalla.
    // The decision after each prompt is routed by the choice made there.
    private static Event[] Events()
    {
        // E wraps steps as one Event. Gift builds events 2 to 5 in two steps: a prompt with the
        // same three answers, then an empty step holding the correct choices, Wrong as the wrong
        // outcome and the given final outcome.
        Event E(params Decision[] decisions) => new Event { decisions = decisions };
        Event Gift(string prompt, int[] correct, string final) => E(
            Step(Ask(prompt, "I will.", "I will not.", "Only if Odin wills it.")),
            Step(Ask(), correct: correct, wrong: "Wrong", final: final));
        // Event 0 has five steps, and its third holds one quest prompt for each name offered in
        // the second. Correct lists count answers from 1. The spear gift accepts 1 and 2 and ends
        // in LightningLava; the other three gifts accept 1 and 3 and end in Continue.
        return new[]
        {
            E(Step(Ask("Stop! Who would cross this bridge must answer me these questions three.", "Ask.", "I am not afraid.", "Let me pass.")),
              Step(Ask("What is your name?", "Ragnar.", "Bjorn.", "Ivar.")),
              Step(Ask("Ragnar! What is your quest?", "To reach Valhalla.", "To find gold.", "I don't know."),
                   Ask("Bjorn! What is your quest?", "To reach Valhalla.", "To find gold.", "I don't know."),
                   Ask("Ivar! What is your quest?", "To reach Valhalla.", "To find gold.", "I don't know."), new[] { 1, 2, 3 }),
              Step(Ask("How many ravens does Odin keep?", "One.", "Two.", "What do you mean, which ravens?"), correct: new[] { 1 }, wrong: "Toss"),
              Step(Ask(), correct: new[] { 3 }, wrong: "Toss", final: "TossBridgeKeeper")),
            E(Step(Ask("Odin's raven speaks: a gift will fall for the one who waits.", "I will wait.", "No.", "I am ready.")),
              Step(Ask(), correct: new[] { 1, 3 }, wrong: "No", final: "Okay")),
            Gift("An axe fell from the sky. Will you wield it?", new[] { 1, 3 }, "Continue"),
            Gift("A sword fell from the sky. Will you wield it?", new[] { 1, 3 }, "Continue"),
            Gift("An axe fell where your spear should be. Will you wield it?", new[] { 1, 3 }, "Continue"),
            Gift("A spear fell from the sky. Will you call the lightning to test it?", new[] { 1, 2 }, "LightningLava"),
            E(Step(Ask("The gates of Valhalla. Will you fight for your seat?", "I will fight.", "I will wait.", "Strike me down.")),
              Step(Ask(), correct: new[] { 1 }, wrong: "No", final: "Opponent")),
        };
    }
}
