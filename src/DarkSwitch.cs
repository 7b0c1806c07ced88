using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Registers every instance in a shared static list that persists for the session; a destroyed
/// one leaves it.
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

    void OnDestroy()
    {
        darks.Remove(this);
    }
}
