// Stand-in for the Rewired input library: the gamepad's players and their axes. The host sets
// the axis values that GetAxisRaw returns.
using System.Collections.Generic;

namespace Rewired
{
    public class Player
    {
        Dictionary<string, float> axes = new Dictionary<string, float>();

        public float GetAxisRaw(string actionName)
        {
            float value;
            axes.TryGetValue(actionName, out value);
            return value;
        }

        // The host's stick and buttons: "Horizontal", "Vertical" and "A".
        public void SetAxis(string actionName, float value)
        {
            axes[actionName] = value;
        }
    }

    public static class ReInput
    {
        public static readonly PlayerHelper players = new PlayerHelper();

        public class PlayerHelper
        {
            List<Player> list = new List<Player>();

            public Player GetPlayer(int playerId)
            {
                while (list.Count <= playerId) list.Add(new Player());
                return list[playerId];
            }
        }
    }
}
