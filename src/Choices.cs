using UnityEngine;

[System.Serializable]
public class Choices
{
    public string Prompt;
    public string ChoiceOne;
    public string ChoiceTwo;
    public string ChoiceThree;

    // get Method to populate each option with a corresponding string to define all texts
    public string[] Get() // method 'Get' returning an array of strings
    {
        if (Prompt.Length == 0 || ChoiceOne.Length == 0 || ChoiceTwo.Length == 0 || ChoiceThree.Length == 0) // checking the length of each string and if it is 0
        {
            return null; // if it is zero it will return a null condition. 
        }
        return new string[] { Prompt, ChoiceOne, ChoiceTwo, ChoiceThree }; // create an array of string specifiying the order in which it appears. 1st is the prompt, then the 3 options after
    }
}
