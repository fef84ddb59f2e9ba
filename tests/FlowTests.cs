/*
 * Drives the game's menus, level map, level completion, ads and sharing through Play's scripted
 * commands ("send" to an object path and method, "touch" with a phase and screen point, "key",
 * "wait" in seconds). Each test checks the result in singletons' tween factors, level states,
 * PlayerPrefs and the text that Play.Output returns. Finish is the shared way to complete a level,
 * and Menu samples the in-game menu's six tweens so they can be compared with Open or Closed.
 * Advertisement.nextResult and the added event listener are restored in finally blocks, so a
 * failing assert does not carry them into later tests.
 */
using System;
using System.Linq;
using Facebook;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using S = LevelButton.LevelState;

public class FlowTests
{
	static LevelMapHandler Map { get { return Singleton<LevelMapHandler>.Instance; } }

	/// <summary>Plays the category's first level and drags its laser node 1 to (300, 0), which powers every node.</summary>
	static string Finish(int category, Action first = null)
	{
		Play.Load(category, 1);
		// first runs after the level loads but before the drag, so a caller can set up a state,
		// such as an open menu, that completing the level must deal with.
		if (first != null) first();
		// Starts with an Ended touch at (0, 0). It then presses at world (300, -200) for category
		// 1 or (300, 150) otherwise, moves to (300, 0) and releases there, with a wait after each
		// step. The returned text covers the whole sequence, and callers search it for finish and
		// ad messages.
		return Play.Output("touch Ended 0 0", "wait 0.02", "touch Began " + Play.Screen(300, category == 1 ? -200 : 150), "wait 0.02",
			"touch Moved " + Play.Screen(300, 0), "wait 1", "touch Ended " + Play.Screen(300, 0), "wait 1.1");
	}

	/// <summary>
	/// Runs the command and waits 1.1 seconds, so tweens have time to reach an end. It then reads
	/// the six menu tween factors in a fixed order.
	/// </summary>
	static float[] Menu(string command)
	{
		Play.Run(command, "wait 1.1");
		IGMenuButton m = Singleton<IGMenuButton>.Instance;
		return new[] { m.tweenH, m.tweenW, m.restartTween, m.skipTween, m.settingsTween, m.quitTween }.Select(t => t.tweenFactor).ToArray();
	}

	/// <summary>
	/// The expected factors: all six tweens played fully forward, or all six back at their start.
	/// </summary>
	static readonly float[] Open = { 1, 1, 1, 1, 1, 1 }, Closed = { 0, 0, 0, 0, 0, 0 };

	[Fact]
	public void CategoriesPanelShowsHidesAndEscapeGoesBackToMain()
	{
		Play.Run("send Categories/Category1 OnClick");
		LevelCategoryHandler cats = Singleton<LevelCategoryHandler>.Instance;
		cats.Show();
		Play.Run("wait 1.1");
		Assert.Equal(1f, cats.enter.tweenFactor);
		cats.Hide();
		Play.Run("wait 1.1");
		Assert.Equal(0f, cats.enter.tweenFactor);
		cats.Show();
		// Escape while the categories panel is shown must hide it (factor 0) and bring the main
		// panel back (factor 1), and the output must name MainTween playing forward.
		Assert.Contains("MainTween forward", Play.Output("key Escape", "wait 1.1"));
		Assert.Equal(0f, cats.enter.tweenFactor);
		Assert.Equal(1f, Singleton<MainPanelScript>.Instance.tween.tweenFactor);
	}

	[Fact]
	public void OpeningACategoryShowsItsMapAndPointsAtTheFirstLevelNotDone()
	{
		LevelCategory c = Play.Category(1);
		Play.Run("send Categories/Category1 OnClick");
		// Levels 1 and 2 become DONE and the rest UNLOCKED. The first level not done is therefore
		// id 3, which is buttons[2], the position where the indicator must end up.
		foreach (LevelButton b in c.buttons) Map.SetLevelState(b.lvl, b.lvl.id < 3 ? S.DONE : S.UNLOCKED);
		// Going into a category 2 level first means the map is reopened from a game, so the game
		// panel's alpha must drop to 0.
		Play.Load(2, 1);
		Play.Run("wait 1.1", "send Categories/Category1 OnClick", "wait 1.1");
		Assert.Same(c, Map.ActualCategory);
		Assert.Equal(1f, Map.tween.tweenFactor);
		Assert.Equal(0f, Singleton<GamePanelHandler>.Instance.mPanel.alpha);
		Assert.Equal(c.buttons[2].transform.localPosition, Map.indicator.transform.localPosition);
		Assert.True(GameObject.Find("Categories/Category2/New").GetComponent<UISprite>().enabled);
		Assert.False(GameObject.Find("Categories/Category1/New").GetComponent<UISprite>().enabled);
	}

	[Fact]
	public void LevelButtonsShowTheirStateAndOpenTheLevelOrTheUnlockPanel()
	{
		Play.Run("send Categories/Category1 OnClick", "wait 0.05");
		LevelButton b = Play.Category(1).buttons[2];
		// SetLevelState updates the colours, lock sprite and label at once, because the asserts
		// follow without any wait.
		Map.SetLevelState(b.lvl, S.LOCKED);
		Assert.Equal(new Color(0.7f, 0f, 0f), b.topSprite.color);
		Assert.Equal(new Color(0.15f, 0f, 0f), b.backgroundSprite.color);
		Assert.True(b.lockSprite.enabled && !b.levelLabel.enabled);
		// Selecting a locked level opens the unlock panel instead of loading it, so ActualLevel
		// stays null.
		Assert.Contains("Unlock forward", Play.Output("send Map/Category1/3 OnLevelSelected"));
		Assert.Null(LevelHandler.ActualLevel);
		Map.SetLevelState(b.lvl, S.DONE);
		Assert.Equal(Color.cyan, b.topSprite.color);
		Assert.Equal(new Color(0f, 0.2f, 0.2f), b.backgroundSprite.color);
		Assert.True(!b.lockSprite.enabled && b.levelLabel.enabled);
		Map.SetLevelState(b.lvl, S.UNLOCKED);
		Assert.Equal(new Color(0.95f, 0f, 0f), b.topSprite.color);
		Assert.Equal(new Color(0.2f, 0f, 0f), b.backgroundSprite.color);
		// Object names are counted from 1, so Map/Category1/3 is buttons[2].
		Play.Run("send Map/Category1/3 OnLevelSelected");
		Assert.Same(b.lvl, LevelHandler.ActualLevel);

		Play.Run("send Categories/Category2 OnClick");
		LevelButton n = Play.Category(2).buttons[0];
		Map.SetLevelState(n.lvl, S.UNLOCKED);
		Assert.True(n.isNewSprite.enabled);
		Map.SetLevelState(n.lvl, S.DONE);
		Assert.False(n.isNewSprite.enabled);
	}

	[Fact]
	public void AWatchedVideoUnlocksTheLevelAndASkippedOneDoesNot()
	{
		Play.Run("send Categories/Category1 OnClick");
		LevelButton b = Play.Category(1).buttons[3];
		Map.SetLevelState(b.lvl, S.LOCKED);
		Play.Run("send Map/Category1/4 OnLevelSelected");
		Advertisement.nextResult = ShowResult.Skipped;
		// A skipped video must not unlock the level. nextResult goes back to Finished in finally
		// so that later tests do not see skipped ads.
		try { Play.Run("send Unlock OnUnlockPressed"); } finally { Advertisement.nextResult = ShowResult.Finished; }
		Assert.Equal(S.LOCKED, b.State);
		// States are saved as the enum's integer under the key "category-level", here "1-4" for
		// buttons[3].
		Assert.Equal((int)S.LOCKED, PlayerPrefs.GetInt("1-4"));
		Assert.Equal("Watch the whole video to unlock the level.", Singleton<PopupHandler>.Instance.label.text);
		// nextResult is Finished again, so this second press unlocks the level, and after 1.1
		// seconds the unlock panel's tween is back at 0.
		Play.Run("send Unlock OnUnlockPressed", "wait 1.1");
		Assert.Equal(S.UNLOCKED, b.State);
		Assert.Equal((int)S.UNLOCKED, PlayerPrefs.GetInt("1-4"));
		Assert.Equal(0f, Singleton<UnlockLevelPanel>.Instance.tween.tweenFactor);
	}

	[Fact]
	public void LevelCompleteShowsSavesAndItsNextButtonLoadsTheNextLevel()
	{
		Play.Run("send Categories/Category1 OnClick");
		Level next = Play.Category(1).levels.levels[1];
		// Locking level 2 first shows that finishing level 1 unlocks it, saved as 1-1 DONE and 1-2
		// UNLOCKED.
		Map.SetLevelState(next, S.LOCKED);
		Finish(1);
		LevelCompletePanel panel = Singleton<LevelCompletePanel>.Instance;
		Assert.Equal("Level 1 complete!", panel.title.text);
		Assert.True(panel.nextLevel.activeSelf);
		Assert.Equal((int)S.DONE, PlayerPrefs.GetInt("1-1"));
		Assert.Equal((int)S.UNLOCKED, PlayerPrefs.GetInt("1-2"));
		int quits = 0;
		// Counts OnEndLevelMenuQuit events raised by the Next button. Removing the listener in
		// finally keeps other tests' events from reaching the counter.
		Callback quit = () => quits++;
		GameEventHandler.AddEventListener(GameEventHandler.GameEvent.OnEndLevelMenuQuit, quit);
		try { Play.Run("send LevelComplete/Next OnClick", "wait 0.05"); }
		finally { GameEventHandler.RemoveEventListener(GameEventHandler.GameEvent.OnEndLevelMenuQuit, quit); }
		Assert.Equal(1, quits);
		Assert.Same(next, LevelHandler.ActualLevel);
		Assert.Equal(0f, panel.enterTween.tweenFactor);
		Finish(2);
		Assert.False(panel.nextLevel.activeSelf);
	}

	[Fact]
	public void InGameMenuTogglesItsSixTweensAndClosesOnFinishLoadAndBackground()
	{
		Play.Load(1, 1);
		// With nothing sent, this only samples the factors after 1.1 seconds, so the menu starts
		// closed after a load.
		Assert.Equal(Closed, Menu("wait 0"));
		Assert.Equal(Open, Menu("send IGMenu OnClick"));
		Assert.Equal(Closed, Menu("send IGMenu OnClick"));
		Assert.Equal(Open, Menu("key Escape"));
		Assert.Equal(Closed, Menu("send IGMenuBackground OnClick"));
		Menu("send IGMenu OnClick");
		// Loading a level while the menu is open must close it.
		Play.Load(1, 1);
		Assert.Equal(Closed, Menu("wait 0"));
		Assert.Contains("Level finished", Finish(1, () =>
		{
			// Opening, closing and then waiting only 0.3 seconds leaves the close tween partway.
			// The third click must still end fully open, and completing the level afterwards must
			// close the menu.
			Play.Run("send IGMenu OnClick", "wait 1.1", "send IGMenu OnClick", "wait 0.3");
			Assert.Equal(Open, Menu("send IGMenu OnClick"));
		}));
		Assert.Equal(Closed, Menu("wait 0"));
		Play.Run("send Categories/Category1 OnClick");
		// On the categories panel, Escape must not open the in-game menu.
		Assert.Equal(Closed, Menu("key Escape"));
	}

	[Fact]
	public void BannerShowsOnFinishAndAnInterstitialFollowsEveryThirdFinish()
	{
		string s = "";
		// Earlier tests may already have advanced the interstitial count, so up to three finishes
		// are run until one shows it. After that, the next two must not show it and the third
		// must, which gives the every-third pattern.
		for (int i = 0; i < 3 && !s.Contains("Interstitial shown"); i++) s = Finish(1);
		Assert.Contains("Interstitial shown", s);
		Assert.Contains("Banner shown at Bottom", s);
		Assert.DoesNotContain("Interstitial shown", Finish(1) + Finish(1));
		Assert.Contains("Interstitial shown", Finish(1));
		// Next both loads a new banner and hides the current one.
		s = Play.Output("send LevelComplete/Next OnClick");
		Assert.Contains("Banner loaded", s);
		Assert.Contains("Banner hidden", s);
	}

	[Fact]
	public void WithAdsOffFinishingAndLeavingALevelShowNoAd()
	{
		GameObject off = new GameObject("AdsOff");
		// A second AdsHandler on an object named AdsOff is what turns ads off here. It is
		// deactivated in finally so it does not affect later tests.
		off.AddComponent<AdsHandler>();
		try {
			Assert.Contains("Level finished", Finish(1));
			Assert.Contains("Banner hidden", Play.Output("send LevelComplete/Next OnClick"));
		} finally { off.SetActive(false); }
	}

	[Fact]
	public void SharingLogsInPostsAndReportsOkOnlyWhenBothSucceed()
	{
		// The first share's login is refused, so nothing is posted and no OK appears. The second
		// share logs in and posts. The third posts, but its feed error keeps OK from being
		// reported.
		FB.refuseNextLogin = true;
		string s = Play.Output("send LevelComplete/Share OnClick");
		Assert.DoesNotContain("Facebook post", s);
		Assert.DoesNotContain("--- OK", s);
		s = Play.Output("send LevelComplete/Share OnClick");
		Assert.Contains("Facebook post: https://play.google.com/store/apps/details?id=com.example.puzzle | ", s);
		Assert.Contains(" | I lit every node! | A puzzle of lasers and mirrors.", s);
		Assert.Contains("--- OK", s);
		FB.nextFeedError = "feed failed";
		s = Play.Output("send LevelComplete/Share OnClick");
		Assert.Contains("Facebook post", s);
		Assert.DoesNotContain("--- OK", s);
	}

	[Fact]
	public void FinishingKeepsADoneNextLevelDone()
	{
		Play.Run("send Categories/Category1 OnClick");
		// A next level that is already DONE must not fall back to UNLOCKED when finishing level 1
		// unlocks its successor, either in memory or in PlayerPrefs.
		Map.SetLevelState(Play.Category(1).levels.levels[1], S.DONE);
		Finish(1);
		Assert.Equal(S.DONE, Play.Category(1).buttons[1].State);
		Assert.Equal((int)S.DONE, PlayerPrefs.GetInt("1-2"));
	}
}
