// Stands in for the ad network's wrapper: prints and counts each ad instead of showing it.
using System;
using UnityEngine;

public class GBNHZshow : MonoBehaviour
{
    public int shown;

    public void ShowNow()
    {
        shown++;
        Console.WriteLine("ad shown");
    }
}
