/*
 * Boots a save with coins, name and level. Checks that start prints scenes 0 then 1 and that the
 * menu shows those values, with level progress at 0 / 150.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void TheExampleStartsTheGameIntoTheMenuShowingThePlayer()
	{
		string printed = Play.Start(GameVar.KEY_COINS, 1234, ItemManager.KEY_NAME, "Robin", ItemManager.KEY_LEVEL, 7);
		Assert.Equal("scene 0\nscene 1\n", printed.Replace("\r", ""));
		string menu = Play.Do("show Menu");
		Assert.Contains("Menu/People/Name label=\"Robin\"", menu);
		Assert.Contains("Menu/People/Level label=\"Lv.7\"", menu);
		Assert.Contains("Menu/ButtonCoin/Label label=\"1234\"", menu);
		Assert.Contains("Menu/LevelProgress/Value label=\"0 / 150\"", menu);
	}
}
