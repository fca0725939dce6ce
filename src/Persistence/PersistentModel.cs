using System;

namespace Briletec.Persistence
{
    /// <summary>
    /// Abstract base class for all data that should be written to the save game persistently.
    /// </summary>
    public abstract class PersistentModel<T> : IPersistentModel<T> where T : PersistentObject
    {
        /// <summary>
        /// Starts with an empty handler, so PersistModel can raise the event without a null check.
        /// </summary>
        public event Action<T> PersistModelEvent = delegate { };
        
        /// <summary>
        /// Fills the member data from a persistent object.
        /// </summary>
        /// <param name="po">The persistent object.</param>
        public abstract void FillFromPO(T po);

        /// <summary>
        /// Converts the member data to a persistent object instance.
        /// </summary>
        /// <returns>The persistent object containing the current member data.</returns>
        public abstract T GetPO();

        public virtual void FillWithDefaults()
        {
        }

        protected void PersistModel()
        {
            // Builds a new PO snapshot with GetPO on every call and hands it to listeners to save.
            PersistModelEvent(GetPO());
        }
    }
}
