/*
 * Plain serializable record of the player's saved progress, holding XP, account times, session and
 * catch counters, client and device strings, and rating-prompt state.
 */
using System;

namespace Briletec.Persistence
{
    /// <summary>
    /// Saved player state. Created and LastLogin hold DateTime.ToBinary values.
    /// </summary>
    [Serializable]
    public class PlayerServicePO : PersistentObject
    {
        public int Xp;
        /// <summary>
        /// Convert it back with DateTime.FromBinary.
        /// </summary>
        public long Created;
        public long LastLogin;
        public int Sessions;
        public int PlayTime;
        public int Runs;
        public string Version;
        public string Os;
        public string Device;
        public int RateCount;
        public bool Rated;
        public int CatchSucces;
        public int CatchFail;
        public int CatchRate;
    }
}
