/*
 * Save controller contract: start or stop the saver, save everything (optionally instant), or mark
 * a named object dirty.
 */
namespace Briletec
{
	public interface ISaveGameSaver
	{
		void StartSaver();
		void StopSaver();
		void SaveAll(bool instant);
		void SetPersistentObjectDirty(string name);
	}
}
