/*
 * Declares a result contract that exposes a Status and a generic callback whose onResult gets a
 * result R bound to Result.
 */
using Com.Google.Android.Gms.Common.Api;
namespace Com.Google.Android.Gms.Common.Api {
	public interface Result {
		global::Com.Google.Android.Gms.Common.Api.Status getStatus();
	}

	public interface ResultCallback<R> where R : global::Com.Google.Android.Gms.Common.Api.Result {
		void onResult(R arg_Result_1);
	}

}
