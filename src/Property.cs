using UnityEngine;

public static class Property
{
	/// <summary>
	/// The debug menu is shown only in a development build.
	/// </summary>
	public static bool debugMenu {
		get { return Debug.isDebugBuild; }
	}
}
