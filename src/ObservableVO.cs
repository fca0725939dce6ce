using System;

namespace Briletec
{
    /// <summary>
    /// Base class for value objects that notify listeners when their values change.
    /// Inherited classes call <see cref="ValuesChanged"/> after changing any value.
    /// </summary>
    public class ObservableVO<T> where T : class
    {
        public ObservableVO()
        {
        }
        
        public event Action<T> ValuesUpdated;

        protected void ValuesChanged()
        {
            // Passes this as T, so T should be the derived class itself; any other T gives
            // listeners null.
            ValuesUpdated?.Invoke(this as T);
        }
    }
}
