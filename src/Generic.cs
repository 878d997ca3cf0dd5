using UnityEngine;

public static class Generic {
	
	/// <summary>
	/// Devices with at least 256 MB of memory show the effects.
	/// </summary>
	public static bool IsNewDevice () {
		return SystemInfo.systemMemorySize >= 256;
	}
}
