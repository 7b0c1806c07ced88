using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Registers every instance in a shared static list that persists for the session.
/// </summary>
public class DarkSwitch : MonoBehaviour {

    public static List<DarkSwitch> darks;

    void Awake()
    {
        if(darks == null)
        {
            darks = new List<DarkSwitch>();
        }
        darks.Add(this);
    }
}
