using UnityEngine;
using Xunit;

public class SmokeTests
{
	[Fact]
	public void MenuStarts()
	{
		Play.Boot();
		var screen = Play.Do("wait 3", "screen");
		Assert.Contains("  button StartButton", screen);
		Play.NoExceptions();
		Play.Boot();
		screen = Play.Do("wait 3", "screen");
		Assert.Contains("  button StartButton", screen);
		Play.NoExceptions();
	}
}
