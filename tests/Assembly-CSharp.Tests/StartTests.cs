/*
 * Follows a fresh start and a returning player's login, from the logo to either registration or
 * home.
 */
using Xunit;

// The start: logo → title → update → register or login → home.
[Collection("Player")]
public class StartTests
{
	[Fact]
	public void NewDataFolderGoesFromLogoThroughTitleToRegistration()
	{
		using PlayerRun run = new PlayerRun();
		Assert.Contains("LogoScene", run.Output);
		string title = run.Do("wait 3");
		Assert.Contains("TitleScene", title);
		Assert.Contains("Ver \"Ver.", run.Do("show"));
		string tapped = run.Do("tap UI Root/TitleBg");
		// Equal rather than Contains, because the tap must load exactly these two scenes in this
		// order.
		Assert.Equal("UpdateScene\nRegisterScene\n", tapped.Replace("\r", ""));
	}

	[Fact]
	public void KnownPlayerLogsInAndHomeShowsTheServersNameAndLevel()
	{
		using PlayerRun run = new PlayerRun(PlayerRun.KnownUuid);
		run.Do("wait 3");
		Assert.Contains("HomeScene", run.Do("tap UI Root/TitleBg"));
		string home = run.Do("show");
		Assert.Contains("UserName \"" + (string)run.Server.Player["user"]["name"] + "\"", home);
		Assert.Contains("Lv \"" + (int)run.Server.Player["user"]["level"] + "\"", home);
	}
}
