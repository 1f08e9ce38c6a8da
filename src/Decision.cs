/*
 * Inspector data for one step of a decision event: the Choices texts to show depending on the
 * previous answer, the answers counted as correct, and names of coroutines to start on a wrong or
 * final answer.
 */
using UnityEngine;

[System.Serializable]
public class Decision
{
    [Tooltip("Text that is shown if previous answer was correct (or choice 1 was correct)")]
    public Choices choiceOneCorrect;

    [Tooltip("Text that is shown if choice 2 was chosen previously and is correct")]
    public Choices choiceTwoCorrect;

    [Tooltip("Text that is shown if choice 3 was chosen previously and is correct")]
    public Choices choiceThreeCorrect;

    /// <summary>
    /// Left empty, no answer is judged and DecisionManager branches only on which button was
    /// pressed.
    /// </summary>
    [Tooltip("Array of the correct previous choices")]
    public int[] correctChoices;

    [Tooltip("Name of the coroutine to start if previous choice was incorrect")]
    public string wrongChoice;

    [Tooltip("Name of the coroutine to start if previous choice was correct (I use this to end choices UI)")]
    public string finalChoice;
}
