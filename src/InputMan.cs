/*
 * Stores Rewired player 0 in the static player field, which IDesire reads for input; input holds
 * the last instance to wake.
 */
using UnityEngine;

public class InputMan : MonoBehaviour {
    public static InputMan input;

    public static Rewired.Player player;

	// Use this for initialization
	void Awake () {
        input = this;

        player = Rewired.ReInput.players.GetPlayer(0);
	}
}
