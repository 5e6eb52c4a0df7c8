using UnityEngine;
using Xunit;

public class LevelStartTests
{
	[Fact]
	public void IntroEndsAndTimerCountsDown()
	{
		string log = Play.Out(() => { Play.Level(time: 60); Host.Run(12); });
		Assert.Contains("[sound] GameMusic", log);
		Assert.True(Play.Find("Player").activeSelf);
		Assert.True(Play.Find("Controls").activeSelf);
		Assert.True(Play.Find("Level1").activeSelf);
		Assert.Equal("00:0:59", Play.Text("Timer"));
	}
}
