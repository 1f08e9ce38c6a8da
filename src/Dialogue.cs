/*
 * Serializable speaker name and sentence lines, which DialogueManager shows one at a time.
 */
using UnityEngine;

[System.Serializable]
public class Dialogue
{
    public string name;
    [TextArea(3, 10)]
    public string[] sentences;
}
