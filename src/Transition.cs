/*
 * Handles scene changes through the Animator on the object named Transition. It plays the intro
 * trigger in build index 1, holds next-level loads for Delay seconds after the outro trigger, and
 * also offers immediate loads and quitting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Transition : MonoBehaviour
{
    public float Delay = 1f;
    public Animator anim;

    private void Awake()
    {
        anim = GameObject.Find("Transition").GetComponent<Animator>();

        //If on first level, transition on awake
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            anim.SetTrigger("TriggerTransitionIn");
        }
    }

    public void LoadLevel()
    {
        // Loads Next Level
        StartCoroutine(DelayLoadLevel(SceneManager.GetActiveScene().buildIndex + 1));
    }

    public void LoadSpecific(int index)
    {
        SceneManager.LoadScene(index);
    }

    IEnumerator DelayLoadLevel(int index)
    {
        anim.SetTrigger("TriggerTransition");
        yield return new WaitForSeconds(Delay);
        SceneManager.LoadScene(index);
    }

    public void ExitGame()
    {
        Application.Quit();
    }
}
