using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CutScenes : MonoBehaviour
{

    [Header("Set in Inspector")]
    public GameObject mainCamera;
    public GameObject[] cameras;
    public Player player;

    private GameObject FindCutScene(string cutScene)
    {
        GameObject selected = null;

        foreach (GameObject go in cameras)
        {
            //this is equateing the gameobject name with the method param name
            if (go.name == cutScene)
            {
                //if it does it selects the gameobject it is on to work on
                selected = go;
            }
        }

        return selected;
    }

    public void Play(string cutScene, bool method = false)
    {
        GameObject exactCut = FindCutScene(cutScene);

        if (exactCut != null)
        {
            exactCut.SetActive(true); // activating camera game object
            mainCamera.SetActive(false); // turning off main camera to allow cutscene camera to take over

            if (method)
            {
                // decision's stage one class is fetched via get components, where the method takes the string cutScene value which can be the name of any function
                //you use it.
                GetComponent<Stage_One>().Invoke(cutScene, 0f);
            }
        }
        else
        {
            Debug.LogError("Could not find Cutscene: " + cutScene);
        }

    }

    public void End(string cutScene, float delay = 0f)
    {
        GameObject exactCut = FindCutScene(cutScene);

        //if this is not found it will log an error
        if (exactCut == null)
        {
            Debug.LogError("Could not find Cutscene: " + cutScene);
            return;
        }

        // if it is found it will activate a coroutine called Delayed end with a method to deactivate them
        StartCoroutine(DelayedEnd(exactCut, delay));
    }
    // coroutines allow to control the execution of a procedure or subroutine. For example, it allows you to pause it for a certain number of seconds
    // this also allows you to activate functions based on time without delaying the thread of execution. This allows the game to continue
    IEnumerator DelayedEnd(GameObject scene, float delay)
    {
        yield return new WaitForSeconds(delay);

        if(scene.name == "OverToUnder" || scene.name == "UnderToOver")
        {
            mainCamera.transform.position = scene.transform.position;
        }
        scene.SetActive(false);
        mainCamera.SetActive(true);

        if (player.inCutscene == true)
        {
            player.inCutscene = false;
        }
    }
}
