/*
 * Checks that starting the game makes EvleVioManager ready and shows Home.
 */
using Xunit;

public class SmokeTests : GameTest
{
	[Fact]
	public void StartOpensHomeAndConnects()
	{
		StartGame();
		Assert.True(EvleVioManager.isReady);
		Assert.Contains("panel Home", Scenes.Describe());
	}
}
