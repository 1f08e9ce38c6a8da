/*
 * Holds an ordered Decision array and yields each item in turn, so DecisionManager can foreach
 * over an Event directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Event : IEnumerable<Decision>
{
    public Decision[] decisions;

    public IEnumerator<Decision> GetEnumerator()
    {
        foreach(Decision decision in decisions)
        {
            yield return decision;
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Returns the final element; an empty array throws IndexOutOfRangeException.
    /// </summary>
    public Decision GetLastDecision()
    {
        // accesses decision by returning array length minus 1 to make it indexable
        return decisions[decisions.Length - 1];
    }
}
