/*
 * Contract for a model persisted as a PersistentObject T. The model is filled from a T or with
 * defaults and raises PersistModelEvent with a T.
 */
using System;

namespace Briletec.Persistence
{
	public interface IPersistentModel<T> where T : PersistentObject
	{
		event Action<T> PersistModelEvent;

		void FillFromPO (T po);
		void FillWithDefaults();
	}
}
