using Xunit;

public class LaunchTests : GameTest
{
	[Fact]
	public void FirstLaunchShowsTheMenuInPortuguese()
	{
		Assert.Equal("Jogar", Text("PlayButton"));
		Assert.Equal("50", Text("MenuStamps"));
	}
}
