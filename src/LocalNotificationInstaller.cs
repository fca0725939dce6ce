/*
 * Binds the Android notification service as a single instance under both ILocalNotificationService
 * and IInitializable, so Zenject runs its Initialize.
 */
using UnityEngine;
using Zenject;

namespace Briletec {
	public class LocalNotificationInstaller : Installer<LocalNotificationInstaller>
	{
		public override void InstallBindings()
		{
			Container.Bind<ILocalNotificationService>().To<AndroidLocalNotificationService>().AsSingle();	
			Container.Bind<IInitializable>().To<AndroidLocalNotificationService> ().AsSingle ();
        }
	}	
}
