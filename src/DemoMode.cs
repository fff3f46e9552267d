using UnityEngine;

/// <summary>
/// Build flags for the trial version. isDemoMode stays true, so the trial limits stay in force;
/// isIndieCity picks the IndieCity store page for the purchase buttons.
/// </summary>
public class DemoMode
{
	public static bool isDemoMode = true;
	public static bool isIndieCity = false;
}
