// Stands in for the Flurry analytics wrapper: prints and keeps each event instead of sending it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LANRIDORFlurry : MonoBehaviour
{
    public List<string> events = new List<string>();

    public void pSetEventStr(string eventName)
    {
        events.Add(eventName);
        Console.WriteLine("analytics event: " + eventName);
    }
}
