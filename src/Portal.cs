/*
 * Lets the player travel between the overworld and the underworld through trial portals. Entering
 * the trigger spawns a prompt menu, and pressing E calls Activate. Activate toggles enemies by
 * world, runs the Swap transition, closes the portal and starts the trial on Stage_One. A green
 * portal needs no condition, while a purple one needs player.greenTaken, which a green exit portal
 * sets. Swap puts the player in a cutscene, places a water effect at the nearest area position,
 * and then switches which world root is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class Portal : MonoBehaviour
{
    [Header("Portal Options")]
    public ePortal portal;
    public enum ePortal
    {
        green = 0,
        purple = 1
    };
    /// <summary>
    /// When true, Activate passes starter as false, which leads back to the overworld.
    /// </summary>
    public bool exitPortal;
    public GameObject greenPortal;
    public GameObject purplePortal;

    [Header("Menu Options")]
    public GameObject menu;
    public float xOffset;
    public float yOffset;

    [Header("Transitions")]
    public float[] areaPositions;
    public GameObject overToUnder;
    public GameObject underToOver;

    // Local Variables
    private bool inRange;
    private GameObject newMenu;
    private GameObject overworld;
    private GameObject underworld;
    private Enemy[] aliveEnemies;
    private Player player;
    private Stage_One stage_one;
    private CutScenes cutScenes;
    private GameObject overToUnderParent;
    private GameObject underToOverParent;
    private Animator greenAnim;
    private Animator purpleAnim;

    private void Awake()
    {
        // Stage_One supplies the world roots. The transition parents are found by name, so those
        // objects must exist at Awake.
        overworld = FindObjectOfType<Stage_One>().overworld;
        underworld = FindObjectOfType<Stage_One>().underworld;
        player = FindObjectOfType<Player>();
        stage_one = FindObjectOfType<Stage_One>();
        cutScenes = FindObjectOfType<CutScenes>();
        overToUnderParent = GameObject.Find("OverToUnderParent");
        underToOverParent = GameObject.Find("UnderToOverParent");
        greenAnim = greenPortal.GetComponent<Animator>();
        purpleAnim = purplePortal.GetComponent<Animator>();
    }

    private void Update()
    {
        // Allows activation when within the portal's radius
        if (inRange && !player.inCutscene)
        {
            // E works only inside the trigger and outside cutscenes.
            if (Input.GetKeyDown(KeyCode.E))
            {
                // Allows green
                if (portal == ePortal.green)
                {
                    Activate(!exitPortal);
                }
                // Green portal required for purple
                else if (portal == ePortal.purple && player.greenTaken)
                {
                    Activate(!exitPortal);
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            ShowMenu();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            CloseMenu();
        }
    }

    private void ShowMenu()
    {
        inRange = true;
        // The menu is offset from the portal and parented to it below, so it follows the portal
        // and goes when the portal is destroyed.
        newMenu = Instantiate(menu, transform.position + (Vector3.up * yOffset) + (Vector3.right * xOffset), Quaternion.identity);
        
        // Changes the Text on the menu
        if (exitPortal)
        {
            newMenu.GetComponent<TextMeshPro>().text = "<color=black><b>Complete Trial</b>\n<size=3><color=blue><i> E to activate</color></size></i>";
        }
        else if (portal == ePortal.green)
        {
            newMenu.GetComponent<TextMeshPro>().text = "<color=black><b>Agility Trial</b>\n<size=3><color=blue><i> E to activate</color></size></i>";
        }
        else if (portal == ePortal.purple && player.greenTaken)
        {
            newMenu.GetComponent<TextMeshPro>().text = "<color=black><b>Wisdom Trial</b>\n<size=3><color=blue><i> E to activate</color></size></i>";
        }
        else if (portal == ePortal.purple && !player.greenTaken)
        {
            newMenu.GetComponent<TextMeshPro>().text = "<color=black><b>Locked</b>\n<size=3><color=red><i> Complete Agility Trial</color></size></i>";
        }
        newMenu.transform.SetParent(this.transform);
    }

    private void CloseMenu()
    {
        inRange = false;
        // Activate also calls CloseMenu, so a later trigger exit may find the menu already
        // destroyed.
        if (newMenu != null)
        {
            Destroy(newMenu);
        }
    }

    private void Activate(bool starter)
    {
        CloseMenu();

        // Passing true includes inactive enemies, so those hidden by an earlier swap can be
        // reactivated.
        aliveEnemies = FindObjectsOfType<Enemy>(true);
        foreach (Enemy enemy in aliveEnemies)
        {
            if (enemy.enemyWorld == Enemy.eWorld.overworld)
            {
                // Example: entering (starter true) hides overworld enemies and shows underworld
                // ones, and exiting does the reverse.
                enemy.gameObject.SetActive(!starter);
            }
            else
            {
                enemy.gameObject.SetActive(starter);
            }
        }

        // A locked purple portal neither swaps nor closes.
        if (portal == ePortal.green || (portal == ePortal.purple && player.greenTaken)) StartCoroutine(Swap(starter));
        
        if (exitPortal && portal == ePortal.green)
        {
            // 5 Second Close
            greenAnim.Play("Close");
            player.greenTaken = true;
            // The 5 s delay leaves time for the Close animation before the portal is removed.
            Destroy(greenPortal, 5);
        }
        else if (exitPortal && portal == ePortal.purple)
        {
            purpleAnim.Play("Close");
            Destroy(purplePortal, 5);
        }
        else if (portal == ePortal.green)
        {
            greenAnim.Play("Close");
            Destroy(greenPortal, 5);
            // Entering the green portal starts the agility trial; the purple one below starts the
            // wisdom trial.
            stage_one.Agility();

        }
        else if (portal == ePortal.purple && player.greenTaken)
        {
            purpleAnim.Play("Close");
            Destroy(purplePortal, 5);
            stage_one.Wisdom();

        }
    }

    /// <summary>
    /// Example: with areas {0, 50, 100} and the portal at x=62, the distances are 62, 12 and 38, so
    /// 50 is returned. If no area is closer than 100, the result is 0.
    /// </summary>
    private float ClosestArea()
    {
        // Returns the closest area position based on the portal's X position
        float closestValue = 100;
        float closestArea = 0;
        int i = -1;
        foreach (float area in areaPositions)
        {
            i++;
            if (Mathf.Abs(transform.position.x - area) < closestValue)
            {
                closestValue = Mathf.Abs(transform.position.x - area);
                closestArea = areaPositions[i];
            }
        }

        return closestArea;
    }

    private IEnumerator Swap(bool starter)
    {
        // Keeps player input off while the transition runs.
        player.inCutscene = true;

        if (exitPortal)
        {
            stage_one.StartStrike();

            cutScenes.Play("UnderToOver", false);
            cutScenes.End("UnderToOver", 4);

            // Instantiate Under Water Effect
            float area = ClosestArea();
            // Moves the effect parent to the chosen area before the effect is spawned there.
            underToOverParent.transform.position = new Vector3(area, 0, 0);

            GameObject newWater = Instantiate(underToOver, new Vector3(area, 0, 0), Quaternion.identity);

            // The teleport and the world switch wait 2.5 s so they happen behind the effect.
            yield return new WaitForSeconds(2.5f);

            // Teleport player
            player.control.enabled = false;
            // The controller is disabled during the position change so it doesn't overwrite it.
            player.transform.position = new Vector3(71, 1, 0);
            player.control.enabled = true;

            // Effect Destroyed
            Destroy(newWater, 1.5f);

            overworld.SetActive(true);
            underworld.SetActive(false);

            // Leaving the green trial removes the spawned agility map, found by its clone name.
            if (portal == ePortal.green)
            {
                // Destroy agility map
                Destroy(GameObject.Find("Agility_Map(Clone)"));
            }
        }
        else if (!starter)
        {
            stage_one.StartStrike();

            cutScenes.Play("UnderToOver", false);
            cutScenes.End("UnderToOver", 4);

            // Instantiate Under Water Effect
            float area = ClosestArea();
            underToOverParent.transform.position = new Vector3(area, 0, 0);

            GameObject newWater = Instantiate(underToOver, new Vector3(area, 0, 0), Quaternion.identity);

            yield return new WaitForSeconds(2.5f);

            // Effect Destroyed
            Destroy(newWater, 1.5f);

            overworld.SetActive(!starter);
            underworld.SetActive(starter);
        }
        else if (starter)
        {
            // Entering the underworld clears the strike flag; the other branches call StartStrike
            // instead.
            stage_one.strike = false;

            cutScenes.Play("OverToUnder", false);
            cutScenes.End("OverToUnder", 4);

            // Instantiate Over Water Effect
            float area = ClosestArea();
            overToUnderParent.transform.position = new Vector3(area, 0, 0);

            GameObject newWater = Instantiate(overToUnder, new Vector3(area, 0, 0), Quaternion.identity);

            yield return new WaitForSeconds(2.5f);

            // Effect destroyed
            Destroy(newWater, 1);

            // starter is true here, so the overworld is hidden and the underworld shown.
            overworld.SetActive(!starter);
            underworld.SetActive(starter);
        }
    }
}
