using System;

namespace Briletec.Persistence
{
    /// <summary>
    /// Abstract base class for all data that should be written to the save game persistently.
    /// </summary>
    [Serializable]
    public class PersistentObject
    {
        //Indicates whether this po holds public data
        public bool IsPublic = false;
    }
}
