// Stand-in for the NGUI UI toolkit: time that ignores the time scale.
using UnityEngine;

public static class RealTime
{
	public static float time
	{
		get { return Time.realtimeSinceStartup; }
	}
}
