/*
 * Holds a current and maximum level, with the next level capped at MaxLevel so it stays a valid
 * cost index.
 */
using UnityEngine;

namespace Briletec
{
    public class LevelVO
    {
        public int CurrentLevel;
        public int MaxLevel;

        public bool IsMaxLevel
        {
            get { return CurrentLevel == MaxLevel; }
        }

        public int NextLevel
        {
            get { return Mathf.Min(CurrentLevel + 1, MaxLevel); }
        }
    }
}
