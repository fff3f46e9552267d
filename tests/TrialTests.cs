/*
 * Checks that demo plays start at three, drop by one with each decrement, and stay at zero after
 * one more decrement.
 */
using UnityEngine;
using Xunit;

public class TrialTests
{
	[Fact]
	public void DemoPlaysStartAtThreeAndCountDownToZeroKeptInPrefs()
	{
		using (Game game = new Game())
		{
			Assert.Equal(3, PlayerStats.GetRemainingDemoPlays());
			for (int expected = 2; expected >= 0; expected--)
			{
				PlayerStats.DecrementDemoPlays();
				PlayerPrefs.Folder = game.PrefsFolder;
				Assert.Equal(expected, PlayerStats.GetRemainingDemoPlays());
			}
			PlayerStats.DecrementDemoPlays();
			Assert.Equal(0, PlayerStats.GetRemainingDemoPlays());
		}
	}
}
