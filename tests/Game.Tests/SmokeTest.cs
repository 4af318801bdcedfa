using Xunit;

public class SmokeTest
{
	[Fact]
	public void mainMenuShowsVersion()
	{
		Play.load("MainMenu");
		Play.wait(0.1f);
		Assert.True(Play.shown("Version (880, 20) 1.2.1"));
	}
}
