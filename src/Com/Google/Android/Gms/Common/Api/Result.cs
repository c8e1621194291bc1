/*
 * Declares the contract for an API result that reports its status.
 */
using UnityEngine;



using Com.Google.Android.Gms.Common.Api; 

namespace Com.Google.Android.Gms.Common.Api{
	public interface Result
	{
		Com.Google.Android.Gms.Common.Api.Status getStatus();
	}
}
