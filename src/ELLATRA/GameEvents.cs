namespace ELLATRA
{
    /// <summary>
    /// Ids of the game's events; each reuses the EventsID value of the same meaning.
    /// </summary>
    public class GameEvents
    {
        public const ushort ON_GAME_RUNING = EventsID.GAMESTARTED;
        public const ushort ON_GAME_PAUSE = EventsID.GAMEPAUSED;
        public const ushort ON_LEVEL_END = EventsID.LEVELEND;

        /// <summary>Argument: the four-letter key spelled on the cypher (string).</summary>
        public const ushort ON_INPUT_KEY_FINISH = EventsID.CHECKCYPHER;
        public const ushort ON_CYPHER_READY = 104;
    }
}
