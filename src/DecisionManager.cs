/*
 * Runs a branching multiple-choice exchange: StartDecisions opens the UI and walks one Event's
 * Decision list, and each step judges the button picked on the step before. The buttons call
 * DecisionOne to DecisionThree, which set the shared choice field, and WaitForChoice holds the
 * walk until choice is nonzero and typing is clear. NextDecision then either types the next prompt
 * and relabels the buttons, or starts a coroutine by name such as Toss or Opponent, which shows a
 * reply, hides the UI and plays effects. StartDecisions sets player.inCutscene, and HideQuestion
 * or StopDecisions clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DecisionManager : MonoBehaviour
{
    [Header("Set in Inspector")]
    [Tooltip("Empty Gameobject containing the Prompt and Choices")]
    public GameObject decisionsParent;

    [Tooltip("Gameobject containing an Image component, and child containing a Text component")]
    public GameObject textBox;

    [Tooltip("Button to choose first choice")]
    public GameObject choiceOne;

    [Tooltip("Button to choose second choice")]
    public GameObject choiceTwo;

    [Tooltip("Button to choose third choice")]
    public GameObject choiceThree;

    [Header("Events")]
    public Event[] eventList;

    [Header("Effects")]
    public GameObject congrats;
    public GameObject backToMainMenu;
    public GameObject vikingBoss;
    public GameObject explode;
    public GameObject fire;
    public GameObject lightning;
    public AudioSource thunder;
    public AudioSource explosion;
    public AudioSource fireSound;
    public AudioSource wilhelm;

    private Text textBoxText;
    private Text choiceOneText;
    private Text choiceTwoText;
    private Text choiceThreeText;

    /// <summary>
    /// 0 means no answer yet; the button handlers set 1 to 3, and Continue resets it to 0 for each
    /// new question.
    /// </summary>
    private int choice;
    /// <summary>
    /// Set when a wrong answer starts its coroutine; it ends StartEvent's loop and keeps
    /// TransitionDecision from showing the buttons again.
    /// </summary>
    private bool choseWrong;
    /// <summary>
    /// True while TypeSentence is printing, so WaitForChoice does not advance mid-sentence.
    /// </summary>
    private bool typing;

    private GameObject bridgeKeeper;
    private Animator bridgeKeeperAnim;
    private Animator decisions;
    private Player player;

    /// <summary>
    /// Caches the labels and animators once; a scene object named BridgeKeeper with an Animator is
    /// expected, since GetComponent on a null Find result throws.
    /// </summary>
    private void Awake()
    {
        textBoxText = textBox.GetComponentInChildren<Text>();
        choiceOneText = choiceOne.GetComponentInChildren<Text>();
        choiceTwoText = choiceTwo.GetComponentInChildren<Text>();
        choiceThreeText = choiceThree.GetComponentInChildren<Text>();
        decisions = decisionsParent.GetComponent<Animator>();
        player = FindObjectOfType<Player>();
        bridgeKeeper = GameObject.Find("BridgeKeeper");
        bridgeKeeperAnim = bridgeKeeper.GetComponent<Animator>();
    }

    #region Choices
    public void DecisionOne()
    {
        choice = 1;
    }

    public void DecisionTwo()
    {
        choice = 2;
    }

    public void DecisionThree()
    {
        choice = 3;
    }
    #endregion


    public void StartDecisions(int index)
    {
        player.inCutscene = true;
        // Clearing choice here keeps a press from an earlier exchange from answering the first
        // question.
        choice = 0;
        textBox.SetActive(true);
        choiceOne.SetActive(true);
        choiceTwo.SetActive(true);
        choiceThree.SetActive(true);
        decisions.Play("Decisions_Open");
        StartCoroutine(StartEvent(index));
    }

    public IEnumerator StopDecisions()
    {
        decisions.Play("Decisions_Close");
        yield return new WaitForSeconds(1f);
        textBox.SetActive(false);
        choiceOne.SetActive(false);
        choiceTwo.SetActive(false);
        choiceThree.SetActive(false);
        player.inCutscene = false;
    }

    #region Player Decisions
    private IEnumerator Toss()
    {
        DisplayResponse("Hee hee heh.");
        yield return new WaitForSeconds(2f);
        StartCoroutine(HideQuestion());
        yield return new WaitForSeconds(1f);
        var newExplode = Instantiate(explode, player.transform.position, Quaternion.identity);
        explosion.Play();
        Instantiate(fire, new Vector3(player.transform.position.x - 0.25f, 2.5f, 0f), Quaternion.identity);
        fireSound.Play();
        player.GetComponent<SpriteRenderer>().enabled = false;
        yield return new WaitForSeconds(1f);
        Destroy(newExplode);
        yield return new WaitForSeconds(2f);
        player.Die();
    }

    private IEnumerator TossBridgeKeeper()
    {
        DisplayResponse("Huh? I… I don’t know that.");
        yield return new WaitForSeconds(4f);
        StartCoroutine(HideQuestion());
        bridgeKeeperAnim.Play("TossIntoWater");
        wilhelm.Play();
        yield return new WaitForSeconds(1.4f);
        var newExplode = Instantiate(explode, new Vector3(52.93f, 3.79f, 0f), Quaternion.identity);
        explosion.Play();
        yield return new WaitForSeconds(1f);
        Destroy(newExplode);
        Destroy(bridgeKeeper);
    }

    private IEnumerator No()
    {
        DisplayResponse("Then pay the ultimate price.");
        yield return new WaitForSeconds(4f);
        StartCoroutine(HideQuestion());
        yield return new WaitForSeconds(1f);
        player.Die();
    }

    private IEnumerator Okay()
    {
        DisplayResponse("Wait for it...");
        yield return new WaitForSeconds(2f);
        // Passing false leaves player.inCutscene set, and Stage_One's okay flag is raised for that
        // class to act on.
        StartCoroutine(HideQuestion(false));
        FindObjectOfType<Stage_One>().okay = true;
    }

    private IEnumerator Continue()
    {
        DisplayResponse("Continue forward with haste");
        yield return new WaitForSeconds(2f);
        StartCoroutine(HideQuestion());
    }

    private IEnumerator Wrong()
    {
        DisplayResponse("I was wrong to believe you were wiser.");
        yield return new WaitForSeconds(4f);
        StartCoroutine(HideQuestion());
        yield return new WaitForSeconds(1f);
        player.Die();
    }

    private IEnumerator LightningLava()
    {
        // Reads the answer just given: button 1 brings lightning and death, and any other button
        // lets the player pass.
        if (choice == 1)
        {
            DisplayResponse("As you wish.");
            yield return new WaitForSeconds(2.5f);
            StartCoroutine(HideQuestion());
            yield return new WaitForSeconds(1f);
            Instantiate(lightning, new Vector3(player.transform.position.x + 2.5f, 2f, 0f), Quaternion.identity);
            thunder.Play();
            player.Die();
        }
        else
        {
            DisplayResponse("Proceed.");
            yield return new WaitForSeconds(2f);
            StartCoroutine(HideQuestion());
        }
    }

    private IEnumerator Opponent()
    {
        // Places two blockers at x 102.5, heights 0 and 5, before the boss appears.
        FindObjectOfType<Stage_One>().PlaceBlocker(102.5f, 0f);
        FindObjectOfType<Stage_One>().PlaceBlocker(102.5f, 5f);
        player.bossSpawned = true;
        DisplayResponse("Take a step back Ragnar");
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(HideQuestion());
        yield return new WaitForSeconds(2f);
        vikingBoss.GetComponent<Enemy>().SpawnEnemy("CartoonVikingBoss", player.transform.position.x + 3.5f, player.transform.position.y + 10, 0f);
        // Holds the finale until player.dead turns true; afterwards the boss is found by its name
        // plus Unity's "(Clone)" suffix for instantiated copies.
        yield return new WaitUntil(() => player.dead == true);
        yield return new WaitForSeconds(2f);
        
        Instantiate(lightning, new Vector3(player.transform.position.x + 2.5f, 2f, 0f), Quaternion.identity);
        thunder.Play();
        var newFire = Instantiate(fire, new Vector3(GameObject.Find("CartoonVikingBoss(Clone)").transform.position.x + 0.25f, 2.5f, 0f), Quaternion.identity);
        newFire.transform.localScale = new Vector3(10f, 8f, 0f);
        fireSound.Play();
        Destroy(GameObject.Find("CartoonVikingBoss(Clone)"));
        yield return new WaitForSeconds(4f);
        // The congratulations and then the main menu button appear four seconds apart.
        congrats.SetActive(true);
        yield return new WaitForSeconds(4f);
        backToMainMenu.SetActive(true);
    }
    #endregion


    #region Letter Animations
    public void DisplayResponse(string response)
    {
        // Typing and hiding the buttons run side by side, so the reply appears while the choices
        // fade out.
        StartCoroutine(TypeSentence(textBoxText, response));
        StartCoroutine("HideChoices");
    }

    /// <summary>
    /// Passing done as false skips clearing player.inCutscene, leaving that flag for other code to
    /// reset.
    /// </summary>
    public IEnumerator HideQuestion(bool done = true)
    {
        decisions.Play("Question_Close");
        yield return new WaitForSeconds(1f);
        textBox.SetActive(false);
        if (done)
        {
            player.inCutscene = false;
        }
    }

    public void ShowChoices()
    {
        choiceOne.SetActive(true);
        choiceTwo.SetActive(true);
        choiceThree.SetActive(true);
        decisions.Play("Choices_Open");
    }

    public IEnumerator HideChoices()
    {
        decisions.Play("Choices_Close");
        yield return new WaitForSeconds(1f);
        choiceOne.SetActive(false);
        choiceTwo.SetActive(false);
        choiceThree.SetActive(false);
    }
    #endregion


    #region Decisions
    /// <summary>
    /// text needs at least four entries in Choices.Get order: the prompt, then three button labels.
    /// Resetting choice makes WaitForChoice wait for a fresh press.
    /// </summary>
    private void Continue(string[] text)
    {
        StartCoroutine(TypeSentence(textBoxText, text[0]));
        choiceOneText.text = text[1];
        choiceTwoText.text = text[2];
        choiceThreeText.text = text[3];
        choice = 0;
    }

    private void NextDecision(string[] one = null, string[] two = null, string[] three = null, int[] correctChoices = null, string wrongChoice = null, string finalChoice = null)
    {
        // Empty arrays and strings from the Inspector become null, so the checks below treat them
        // as unset.
        if (correctChoices != null && correctChoices.Length == 0) { correctChoices = null; }
        if (wrongChoice != null && wrongChoice.Length <= 0) { wrongChoice = null; }
        if (finalChoice != null && finalChoice.Length <= 0) { finalChoice = null; }

        // A step with only its first text and no correct answers shows that text without judging
        // choice.
        if (two == null && three == null && correctChoices == null)
        {
            Continue(one);
            return;
        }

        // Example: with correctChoices {2, 3}, choice 2, no finalChoice and two set, pass is true
        // and Continue(two) runs. With choice 1 and wrongChoice "Wrong", choseWrong is set and the
        // Wrong coroutine starts.
        if (correctChoices != null)
        {
            bool pass = false;

            foreach (int x in correctChoices)
            {
                if (x == choice)
                {
                    pass = true;
                    break;
                }
            }

            // A correct answer with a finalChoice starts that coroutine instead of showing more
            // text.
            if (pass && finalChoice != null)
            {
                StartCoroutine(finalChoice);
                return;
            }

            if (pass && choice == 3 && three != null)
            {
                Continue(three);
            }
            else if (pass && choice == 2 && two != null)
            {
                Continue(two);
            }
            else if (pass)
            {
                Continue(one);
            }
            else if (!pass && wrongChoice != null)
            {
                choseWrong = true;
                StartCoroutine(wrongChoice);
            }
            else
            {
                // A wrong answer with no wrongChoice coroutine falls back to the second text.
                Continue(two);
            }
        }
        else if (finalChoice == null)
        {
            // With no list of correct answers, the pressed button picks its matching text; choice
            // 0 shows nothing.
            switch (choice)
            {
                case 1:
                    Continue(one);
                    break;

                case 2:
                    Continue(two);
                    break;

                case 3:
                    Continue(three);
                    break;
            }
        }
        
        else if (finalChoice != null)
        {
            StartCoroutine(finalChoice);
        }
        else
        {
            Debug.LogError("DecisionManager: NextDecision method failure");
        }
    }

    #endregion


    /// <summary>
    /// Returns one second after starting TransitionDecision, so the next NextDecision types its
    /// prompt while the buttons are still hidden.
    /// </summary>
    private IEnumerator WaitForChoice()
    {
        yield return new WaitUntil(() => choice != 0 && typing == false);
        StartCoroutine("TransitionDecision");
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Hides the buttons, then shows them again two seconds later with the labels Continue has set,
    /// unless a wrong answer was taken.
    /// </summary>
    public IEnumerator TransitionDecision()
    {
        StartCoroutine("HideChoices");
        yield return new WaitForSeconds(2f);
        if (!choseWrong)
        {
            ShowChoices();
        }
    }


    /// <summary>
    /// typing stays set for the whole run; at 0.025 s per letter, a 40-letter prompt holds the
    /// choice wait for about one second.
    /// </summary>
    private IEnumerator TypeSentence(Text location, string sentence)
    {
        typing = true;
        location.text = "";

        foreach (char letter in sentence.ToCharArray())
        {
            textBoxText.text += letter;
            yield return new WaitForSeconds(.025f);
        }

        typing = false;
    }

    /// <summary>
    /// Each pass judges the previous answer through NextDecision. After the last Decision, matched
    /// by reference through GetLastDecision, the loop ends without waiting for another press.
    /// </summary>
    private IEnumerator StartEvent(int eventIndex)
    {
        foreach (Decision decision in eventList[eventIndex])
        {
            if (choseWrong) { break; }
            NextDecision(decision.choiceOneCorrect.Get(), decision.choiceTwoCorrect.Get(), decision.choiceThreeCorrect.Get(), decision.correctChoices, decision.wrongChoice, decision.finalChoice);

            if (decision == eventList[eventIndex].GetLastDecision()) { break; }
            else { yield return StartCoroutine("WaitForChoice"); }
        }
    }
}
