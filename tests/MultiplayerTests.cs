using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The MULTIPLAYER screen, played from the main menu. The trial disables its button, so each test
/// clears the flag with its own call. The game looks the master server's name up itself, so what the
/// screen can do follows this machine's hosts entry (README.md): tests that need it are skipped without it.
/// </summary>
public class MultiplayerTests
{
	static readonly bool resolves = Resolves();

	static bool Resolves()
	{
		try { return System.Net.Dns.GetHostAddresses("masterserver.example").Length > 0; }
		catch (System.Exception) { return false; }
	}

	/// <summary>A test that runs only when the master server's name resolves (or only when it does not).</summary>
	public class NameFact : FactAttribute
	{
		public NameFact(bool resolved)
		{
			if (resolves != resolved)
			{
				Skip = resolved ? "needs the hosts entry for masterserver.example (README.md)" : "the hosts entry for masterserver.example is present";
			}
		}
	}

	static Game Open()
	{
		Game game = new Game().Boot();
		DemoMode.isDemoMode = false;
		game.Wait(0.1f);
		game.Click("MULTIPLAYER");
		game.Wait(1);
		return game;
	}

	/// <summary>The connection status (first) or the search line (last).</summary>
	static string Status(bool last = false)
	{
		var lines = GUI.Controls.Where(c => c.Style == "mpText");
		return last ? lines.Last().Text : lines.First().Text;
	}

	static bool Enabled(string button)
	{
		return GUI.Controls.Any(c => c.Kind == "button" && c.Text == button && c.Enabled);
	}

	[NameFact(false)]
	public void WithoutTheMasterServersNameThereIsNoInternetConnection()
	{
		using (Game game = Open())
		{
			Assert.Equal("No internet connection.", Status());
			Assert.True(game.Shows("FIND GAME"));
			Assert.False(Enabled("FIND GAME"));
		}
	}

	[NameFact(true)]
	public void TheProbeRegistersAndTheGamesAreCounted()
	{
		using (Game game = Open())
		{
			Assert.Equal("Current Games: 0", Status());
			Assert.True(Enabled("FIND GAME"));
			Assert.False(Network.isServer);
		}
	}

	[NameFact(true)]
	public void AMasterServerAtAnotherMachineIsOfflineAndRetryProbesAgain()
	{
		using (Game game = Open())
		{
			// As if the name pointed at a documentation address, which no interface here has (nothing is sent to it).
			typeof(TestMenuScript).GetField("ipAddress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.SetValue(game.Find<TestMenuScript>("Main Camera"), "203.0.113.1");
			MasterServer.ipAddress = "203.0.113.1";
			game.Wait(4);
			Assert.Equal("Match making offline.", Status());
			game.Click("RETRY");
			Assert.Equal("Establishing connection...", Status());
			Assert.Contains("Could not connect to master server", Game.Printed(() => game.Wait(1)));
			Assert.Equal("Match making offline.", Status());
		}
	}

	[Fact]
	public void ChoosingAFactionMarksIt()
	{
		using (Game game = Open())
		{
			game.Click("CYBORGS");
			Assert.Contains(GUI.Controls, c => c.Text == "CYBORGS" && c.Style == "Active");
			Assert.Contains(GUI.Controls, c => c.Text == "ALLIANCE" && c.Style == "");
		}
	}

	[NameFact(true)]
	public void FindGameSearchesThenHostsAndWaitsForAPlayer()
	{
		using (Game game = Open())
		{
			game.Click("FIND GAME");
			Assert.StartsWith("Searching", Status(true));
			game.Wait(6);
			Assert.StartsWith("Waiting for 1 player", Status(true));
			Assert.True(Network.isServer);
			game.Wait(3);
			Assert.Equal("Current Games: 1", Status());
		}
	}

	[NameFact(true)]
	public void CancelStopsHostingAndOffersFindGameAgain()
	{
		using (Game game = Open())
		{
			game.Click("FIND GAME");
			game.Wait(6);
			game.Click("CANCEL");
			Assert.False(Network.isServer);
			Assert.True(Enabled("FIND GAME"));
		}
	}

	[Fact]
	public void BackReturnsToTheMainMenu()
	{
		using (Game game = Open())
		{
			game.Click("BACK");
			game.Wait(2);
			Assert.True(Enabled("MULTIPLAYER"));
			Assert.False(game.Shows("FIND GAME"));
			Assert.False(Network.isServer);
		}
	}
}
