// Stand-in for the in-game log viewer (Reporter): it collects the Debug messages and prints, at each
// OnGUIDraw, those it has not shown yet.
using System;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    int shown;

    public void OnGUIDraw()
    {
        if (shown > Debug.log.Count)
            shown = 0;
        for (; shown < Debug.log.Count; shown++)
            Console.WriteLine("[log] " + Debug.log[shown]);
    }
}
