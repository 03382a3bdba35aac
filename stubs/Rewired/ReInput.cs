// Stand-in for Rewired (input library): ReInput, the library's entry point. It holds the one player
// of the game (id 0) and the game's input actions, both from the default setup in
// Rewired.Data.Mapping.DefaultMaps.
using System.Collections.Generic;
using Rewired.Data.Mapping;

namespace Rewired
{
    public static class ReInput
    {
        public static PlayerHelper players { get; private set; } = new PlayerHelper();
        public static MappingHelper mapping { get; private set; } = new MappingHelper();

        /// A new run of the program: a fresh player and fresh actions.
        internal static void Reset()
        {
            players = new PlayerHelper();
            mapping = new MappingHelper();
        }

        public class PlayerHelper
        {
            readonly Player player = new Player();

            /// The player with that id (the setup has one, id 0); null for another id.
            public Player GetPlayer(int playerId) { return playerId == 0 ? player : null; }
        }

        public class MappingHelper
        {
            readonly List<InputAction> actions = DefaultMaps.Actions();

            /// The action of that name; null where the setup has none.
            public InputAction GetAction(string actionName) { return actions.Find(a => a.name == actionName); }
        }
    }
}
