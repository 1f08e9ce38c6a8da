/*
 * Handles a statue the player activates with E to switch between overworld and underworld. Trigger
 * enter and exit track whether the player is in range and spawn or remove a floating prompt.
 * Update acts on the key only when the player is in range, activation is enabled and no cutscene
 * is running. Activate enables the Enemy objects belonging to the target world and disables the
 * rest, sets area03Activated, removes Stage_One's weapon blocker and runs Swap. Swap plays a
 * transition at the area position nearest the statue, then switches the world roots after 2.5 s.
 * Odin leads to the overworld and restarts lightning, while tor leads to the underworld and stops
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Statue : MonoBehaviour
{
    [Header("Statue Options")]
    public eStatue statue;

    [Header("Menu Options")]
    public GameObject menu;
    public float xOffset;
    public float yOffset;

    [Header("Dynamic Options")]
    public bool canActivate;

    [Header("Transitions")]
    public float[] areaPositions;
    public GameObject overToUnder;
    public GameObject underToOver;
    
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

    private void Awake()
    {
        // Stage_One, Player and CutScenes must exist when the statue wakes, including when
        // Stage_One instantiates it at runtime.
        overworld = FindObjectOfType<Stage_One>().overworld;
        underworld = FindObjectOfType<Stage_One>().underworld;
        player = FindObjectOfType<Player>();
        stage_one = FindObjectOfType<Stage_One>();
        cutScenes = FindObjectOfType<CutScenes>();
        overToUnderParent = GameObject.Find("OverToUnderParent");
        underToOverParent = GameObject.Find("UnderToOverParent");
    }

    private void Update()
    {
        // inRange is only set by ShowMenu, so this also requires that the player entered while
        // canActivate was already true.
        if (!inRange || !canActivate || player.inCutscene)
            return;

        // Check which statue is pressed
        // Odin
        if (Input.GetKeyDown(KeyCode.E) && statue == eStatue.odin)
        {
            Activate(true);
            return;
        }

        // Tor
        if (Input.GetKeyDown(KeyCode.E) && statue == eStatue.tor)
        {
            Activate(false);
            return;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // canActivate is checked only on entry. A player already inside when it turns true gets no
        // menu until they leave and re-enter.
        if(other.tag == "Player" && canActivate)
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

        // The offsets move the prompt in world space. For example, xOffset 1 and yOffset 2 place
        // it at the statue's position plus (1, 2, 0).
        newMenu = Instantiate(menu, (transform.position + (Vector3.up * yOffset) + (Vector3.right * xOffset)), Quaternion.identity);

        if(statue == eStatue.odin)
        {
            newMenu.GetComponent<TextMeshPro>().text = "<color=black><b>Back to Overworld</b>\n<size=3><color=blue><i> E to activate</color></size></i>";
        }
        else if (statue == eStatue.tor)
        {
            newMenu.GetComponent<TextMeshPro>().text = "<color=black><b>Enter Underworld</b>\n<size=3><color=blue><i> E to activate</color></size></i>";
        }

        // Parenting makes the prompt move and be destroyed together with the statue.
        newMenu.transform.SetParent(transform);
    }

    private void CloseMenu()
    {
        inRange = false;

        // Exit can happen without a prompt having been shown, for example when the player entered
        // while activation was disabled.
        if(newMenu != null)
        {
            Destroy(newMenu);
        }
    }

    private void Activate(bool odin)
    {
        CloseMenu();

        // Passing true includes inactive enemies, so those hidden by an earlier swap are found and
        // switched back on. With odin, overworld enemies become active and all others inactive,
        // and tor reverses this.
        aliveEnemies = FindObjectsOfType<Enemy>(true);

        foreach (Enemy enemy in aliveEnemies)
        {
            if (enemy.enemyWorld == Enemy.eWorld.overworld)
            {
                enemy.gameObject.SetActive(odin);
            }
            else
            {
                enemy.gameObject.SetActive(!odin);
            }
        }

        StartCoroutine(Swap(odin));

        if(!player.area03Activated)
        {
            player.area03Activated = true;
        }

        if(stage_one.weaponBlocker != null)
        {
            stage_one.RemoveBlocker(stage_one.weaponBlocker);
        }
    }

    /// <summary>
    /// Returns the areaPositions entry nearest the statue's x. dist starts at 100, so entries 100
    /// or more away are ignored, and if none qualify, or the array is empty, the result is 0. The
    /// strict &lt; keeps the earlier entry on ties. For example, a statue at x 70 with {0, 60, 75}
    /// returns 75, at distance 5.
    /// </summary>
    private float ClosestArea()
    {
        float dist = 100f;
        float returnValue = 0;
        int count = -1;
        foreach (float x in areaPositions)
        {
            count++;
            if (Mathf.Abs(transform.position.x - x) < dist)
            {
                dist = Mathf.Abs(transform.position.x - x);
                returnValue = areaPositions[count];
            }
        }

        return returnValue;
    }

    IEnumerator Swap(bool odin)
    {
        player.inCutscene = true;

        // Odin
        if (odin)
        {
            stage_one.StartStrike();

            cutScenes.Play("UnderToOver", false);
            cutScenes.End("UnderToOver", 4f);

            float x = ClosestArea();

            // The transition parent and the water effect are both placed at the chosen area x.
            underToOverParent.transform.position = new Vector3(x, 0, 0);

            var newWater = Instantiate(underToOver, new Vector3(x,0,0), Quaternion.identity);

            yield return new WaitForSeconds(2.5f);
            Destroy(newWater, 1.5f);

            // odin true turns the overworld on and the underworld off, and tor gives the opposite.
            overworld.SetActive(odin);
            underworld.SetActive(!odin);
        }

        // Tor
        else if (!odin)
        {
            // Clearing strike ends Stage_One's lightning loop after its current wait, so there is
            // no lightning in the underworld.
            stage_one.strike = false;

            cutScenes.Play("OverToUnder", false);
            cutScenes.End("OverToUnder", 4f);

            float x = ClosestArea();

            overToUnderParent.transform.position = new Vector3(x, 0, 0);

            var newWater = Instantiate(overToUnder, new Vector3(x, 0, 0), Quaternion.identity);

            yield return new WaitForSeconds(2.5f);
            Destroy(newWater, 1f);

            overworld.SetActive(odin);
            underworld.SetActive(!odin);
        }
        else
        {
            Debug.LogError("Swap Unsuccessful");
        }
    }

    public enum eStatue
    { 
        odin, tor
    }
}
