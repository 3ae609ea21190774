/*
 * Declares a result contract whose only member returns a Status.
 */
using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api
{
	public interface Result
	{
		Status getStatus();
	}
}
