/*
 * Runs the first stage as a chain of coroutines. Awake caches components, finds the three area
 * objects and starts the lightning loop. Start plays the intro cutscene and runs IntroToMain.
 * ChooseWeapon then hands off to Worlds, while Trials, AgilityTrial and WisdomTrial run when
 * started from elsewhere. Each step sets player.inCutscene to lock the player, triggers a dialogue
 * and waits for the DialogueBox animator's IsOpen flag to clear before continuing. Progress also
 * waits on the public flags below and on tagged objects disappearing from the scene. Blockers are
 * spawned as children of this object through PlaceBlocker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stage_One : MonoBehaviour
{
    [Header("Set in Inspector")]
    public AudioClip[] thunder;
    public GameObject Player;
    public GameObject pickWeapon;
    public GameObject agilityCam;
    public GameObject chooseText;
    public GameObject trialsOfOdin;
    public GameObject blocker;
    public GameObject[] lightning;
    public Enemy enemy;
    public Camera mainCamera;
    public GameObject greenPortal;
    public GameObject purplePortal;

    public GameObject agilityMap;
    public GameObject wisdomMap;

    [Header("Drop Weapons")]
    public GameObject axe;
    public GameObject spear;
    public GameObject sword;

    [Header("Statues")]
    public GameObject tor;
    public GameObject odin;

    public GameObject overworld;
    public GameObject underworld;

    [Header("Blockers")]
    public GameObject introBlocker;
    public GameObject shipBlocker;
    public GameObject weaponBlocker;

    [Header("Dynamic")]
    public bool strike = true;

    private List<GameObject> blockers = new List<GameObject>();

    /// <summary>
    /// Set by Parkour; Worlds waits for it before starting the parkour dialogue.
    /// </summary>
    public bool parkourMono;
    /// <summary>
    /// WisdomTrial waits for this after StartDecisions(1) and before dropping a weapon.
    /// </summary>
    public bool okay;
    /// <summary>
    /// WisdomTrial waits for this after dropping a weapon and before opening the next decision.
    /// </summary>
    public bool dropped;
    /// <summary>
    /// WisdomTrial waits for this before StartDecisions(6).
    /// </summary>
    public bool valhallaChoice;

    private DecisionManager decisionManager;
    private AudioSource source;
    private CutScenes CutScene;
    private Player player;

    private GameObject area01;
    private GameObject area05;
    private GameObject area06;

    private void Awake()
    {
        decisionManager = FindObjectOfType<DecisionManager>();
        source = GetComponent<AudioSource>();
        CutScene = GetComponent<CutScenes>();
        // The player starts locked from Awake and is only released once IntroToMain finishes.
        player = Player.GetComponent<Player>();
        player.inCutscene = true;

        // GameObject.Find only returns active objects, so these areas must be active at Awake, or
        // the later GetComponent calls on them throw.
        area01 = GameObject.Find("Area01");
        area05 = GameObject.Find("Area05");
        area06 = GameObject.Find("Area06");

        StartCoroutine(Lightning());
    }

    private void Start()
    {
        CutScene.Play("Intro", false);
        StartCoroutine("IntroToMain");
    }

    private void PickWeapon()
    {
        StartCoroutine("ChooseWeapon");
    }

    public void Parkour()
    {
        parkourMono = true;
    }

    public void Agility()
    {
        StartCoroutine(AgilityTrial());
    }

    public void Wisdom()
    {
        StartCoroutine(WisdomTrial());
    }

    public void StartStrike()
    {
        // Lightning sets strike back to true. If a loop is already running, a second one runs
        // beside it and doubles the strikes.
        StartCoroutine(Lightning());
    }

    /// <summary>
    /// Spawns the blocker prefab at (x, y, 0). A null rotation gives identity, and the prefab's
    /// scale is only overridden when scale is given. For example, the ship blocker uses a 90° z
    /// rotation with scale (0.25, 6.5, 1), which turns a tall thin bar into one 6.5 wide and 0.25
    /// high.
    /// </summary>
    public GameObject PlaceBlocker(float x, float y, Quaternion? rotation = null, Vector3? scale = null)
    {
        GameObject newBlocker;

        if(rotation == null)
        {
            newBlocker = Instantiate(blocker, new Vector3(x, y, 0), Quaternion.identity);
        }
        else
        {
            newBlocker = Instantiate(blocker, new Vector3(x, y, 0), rotation.GetValueOrDefault());
        }

        if(scale != null)
        {
            newBlocker.transform.localScale = scale.GetValueOrDefault();
        }

        // SetParent keeps the world position by default, so the blocker stays at (x, y) whatever
        // this object's transform is.
        newBlocker.transform.SetParent(transform);

        return newBlocker;
    }

    /// <summary>
    /// Statue calls this with weaponBlocker. After Destroy, Unity's overloaded == makes that field
    /// compare equal to null, so Statue's null check stops repeat removals.
    /// </summary>
    public void RemoveBlocker(GameObject oldBlocker)
    {
        blockers.Remove(oldBlocker);
        Destroy(oldBlocker);
    }

    /// <summary>
    /// Every 3 seconds there is a 50% chance of a strike. strike is only checked between cycles, so
    /// clearing it ends the loop after the current wait, not immediately.
    /// </summary>
    public IEnumerator Lightning()
    {
        // Resetting strike here means StartStrike brings lightning back after Statue's tor swap
        // cleared it.
        strike = true;

        while (strike)
        {
            yield return new WaitForSeconds(3);

            if (Random.value >= 0.5f)
            {
                // The int overload of Random.Range excludes the max, so the offset is -4 to 3
                // whole units from the player's x.
                Vector3 spawnPoint = new Vector3(Player.transform.position.x + Random.Range(-4, 4), 2, 0);
                // lightning and thunder must be non-empty, otherwise index 0 is out of range.
                GameObject newLightning = Instantiate(lightning[Random.Range(0, lightning.Length)], spawnPoint, Quaternion.identity);
                newLightning.transform.SetParent(transform);

                source.clip = thunder[Random.Range(0, thunder.Length)];
                source.Play();

                // The int overload gives 1 or 2 seconds before the bolt is destroyed.
                yield return new WaitForSeconds(Random.Range(1,3));
                Destroy(newLightning);
            }
        }
    }

    IEnumerator IntroToMain()
    {
        yield return new WaitForSeconds(1.5f);

        GameObject.Find("Intro").GetComponent<DialogueTrigger>().TriggerDialogue();
        // The lambda runs every frame and looks up DialogueBox each time, so that object must stay
        // active or the lookup throws.
        yield return new WaitUntil(() => !GameObject.Find("DialogueBox").GetComponent<Animator>().GetBool("IsOpen"));

        GameObject.Find("Intro").GetComponent<Animator>().Play("Intro");

        yield return new WaitForSeconds(2);

        CutScene.End("Intro");
        Player.GetComponent<Player>().inCutscene = false;

        // Overwrites the inspector reference with the spawned instance.
        introBlocker = PlaceBlocker(-8.5f, 0);
    }

    private IEnumerator ChooseWeapon()
    {
        player.inCutscene = true;
        yield return new WaitForSeconds(1.5f);

        pickWeapon.GetComponent<DialogueTrigger>().TriggerDialogue();

        yield return new WaitUntil(() => !GameObject.Find("DialogueBox").GetComponent<Animator>().GetBool("IsOpen"));
        pickWeapon.GetComponent<Animator>().Play("PickWeapon_Exit");
        yield return new WaitForSeconds(2.0f);
        CutScene.End("PickWeapon", 0);
        player.inCutscene = false;

        // Moves the camera to a fixed position for the weapon choice area.
        mainCamera.transform.position = new Vector3(15.73f, 0, -10);

        chooseText.SetActive(true);

        weaponBlocker = PlaceBlocker(27.25f, 0.2f);

        // Continues only once no object tagged DeadAlly remains.
        yield return new WaitUntil(() => GameObject.FindGameObjectsWithTag("DeadAlly").Length == 0);

        shipBlocker = PlaceBlocker(-6.75f, -1.135f, Quaternion.Euler(0,0,90), new Vector3(0.25f, 6.5f, 1));

        // The two vikings spawned here are what the wait below counts down, by their CartoonViking
        // tag.
        enemy.SpawnEnemy("CartoonViking00", -7, 0, 0);
        enemy.SpawnEnemy("CartoonViking01", -2.5f, 0, 0);

        var firstTor = Instantiate(tor, new Vector3(-0.13f, 0.16f, 0), Quaternion.identity);
        firstTor.transform.SetParent(GameObject.Find("Overworld").transform);

        yield return new WaitUntil(() => GameObject.FindGameObjectsWithTag("CartoonViking").Length == 0);

        // Statue only shows its menu when canActivate was already true on trigger entry. Until
        // this line runs, the first statue stays inert.
        firstTor.GetComponent<Statue>().canActivate = true;

        StartCoroutine("Worlds");
    }

    private IEnumerator Worlds()
    {
        player.inCutscene = true;
        yield return new WaitForSeconds(1);

        area01.GetComponent<DialogueTrigger>().TriggerDialogue();
        yield return new WaitUntil(() => !GameObject.Find("DialogueBox").GetComponent<Animator>().GetBool("IsOpen"));
        player.inCutscene = false;

        yield return new WaitUntil(() => parkourMono);

        player.inCutscene = true;
        yield return new WaitForSeconds(1);

        GameObject.Find("Parkour").GetComponent<DialogueTrigger>().TriggerDialogue();
        yield return new WaitUntil(() => !GameObject.Find("DialogueBox").GetComponent<Animator>().GetBool("IsOpen"));
        player.inCutscene = false;
    }

    /// <summary>
    /// Two dialogues, with the green and purple portals spawned 6 units apart between them.
    /// Afterwards the player is released and trialsOfOdin is shown and destroyed 7.5 s later.
    /// </summary>
    public IEnumerator Trials()
    {
        player.inCutscene = true;
        yield return new WaitForSeconds(1);

        area05.GetComponent<DialogueTrigger>().TriggerDialogue();

        yield return new WaitUntil(() => !GameObject.Find("DialogueBox").GetComponent<Animator>().GetBool("IsOpen"));

        // GameObject.Find("Overworld") needs the overworld active here, so the player must be in
        // the overworld when this runs.
        var greenP = Instantiate(greenPortal, new Vector3(72.5f, 0.23f, 0), Quaternion.identity);
        greenP.transform.SetParent(GameObject.Find("Overworld").transform);

        var purpleP = Instantiate(purplePortal, new Vector3(78.5f, 0.23f, 0), Quaternion.identity);
        purpleP.transform.SetParent(GameObject.Find("Overworld").transform);

        yield return new WaitForSeconds(2);

        area06.GetComponent<DialogueTrigger>().TriggerDialogue();

        yield return new WaitUntil(() => !GameObject.Find("DialogueBox").GetComponent<Animator>().GetBool("IsOpen"));

        player.inCutscene = false;

        trialsOfOdin.SetActive(true);

        Destroy(trialsOfOdin, 7.5f);
    }

    private IEnumerator AgilityTrial()
    {
        yield return new WaitForSeconds(2);

        Instantiate(agilityMap);

        yield return new WaitForSeconds(2.5f);

        player.inCutscene = true;
        CutScene.Play("AgilityCam", false);

        yield return new WaitForSeconds(1.5f);

        GameObject.Find("AgilityCam").GetComponent<DialogueTrigger>().TriggerDialogue();
        yield return new WaitUntil(() => !GameObject.Find("DialogueBox").GetComponent<Animator>().GetBool("IsOpen"));

        agilityCam.GetComponent<Animator>().Play("Agility_Exit");

        yield return new WaitForSeconds(4);

        CutScene.End("AgilityCam");

        // Needs an active MovingLava in the scene by this point, otherwise FindObjectOfType
        // returns null and this throws.
        FindObjectOfType<MovingLava>().move = true;
    }

    private IEnumerator WisdomTrial()
    {
        yield return new WaitForSeconds(2);

        Instantiate(wisdomMap);

        yield return new WaitForSeconds(2.5f);

        player.inCutscene = true;
        decisionManager.StartDecisions(1);

        yield return new WaitUntil(() => okay);

        // The dropped weapon and decision set depend on the current weapon: none gives axe and set
        // 2, axe gives sword and set 3, spear gives axe and set 4, sword gives spear and set 5.
        // Each drops at the player's x from y = 15. Any other value skips straight to the
        // valhallaChoice wait.
        switch (player.weapon)
        {
            case global::Player.eWeapon.none:
                Instantiate(axe, new Vector3(Player.transform.position.x, 15, 0), Quaternion.identity);
                yield return new WaitUntil(() => dropped);
                yield return new WaitForSeconds(1);
                decisionManager.StartDecisions(2);
                break;
            case global::Player.eWeapon.axe:
                Instantiate(sword, new Vector3(Player.transform.position.x, 15, 0), Quaternion.identity);
                yield return new WaitUntil(() => dropped);
                yield return new WaitForSeconds(1);
                decisionManager.StartDecisions(3);
                break;
            case global::Player.eWeapon.spear:
                Instantiate(axe, new Vector3(Player.transform.position.x, 15, 0), Quaternion.identity);
                yield return new WaitUntil(() => dropped);
                yield return new WaitForSeconds(1);
                decisionManager.StartDecisions(4);
                break;
            case global::Player.eWeapon.sword:
                Instantiate(spear, new Vector3(Player.transform.position.x, 15, 0), Quaternion.identity);
                yield return new WaitUntil(() => dropped);
                yield return new WaitForSeconds(1);
                decisionManager.StartDecisions(5);
                break;
        }

        yield return new WaitUntil(() => valhallaChoice);

        decisionManager.StartDecisions(6);
    }
}
