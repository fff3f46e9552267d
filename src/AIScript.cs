using UnityEngine;

/// <summary>
/// Difficulty levels of the computer opponent, matching PlayerScript.difficulty (0, 1, 2).
/// </summary>
public class AIScript
{
	public enum difficulty { Easy = 0, Normal = 1, Hard = 2 }
}
