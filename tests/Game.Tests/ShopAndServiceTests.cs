/*
 * Covers the shop scene "1" and the service buttons. BuyUI buttons are found through their
 * arrowNumb, and prefs keys named arrowBuy plus a number mark owned arrows. Buying or selecting an
 * arrow changes the saved prefs and can load scene "0". The service tests check what the game
 * reports to the Play Games platform and the ad counters after tapping named objects.
 */
using System.Linq;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The shop scene "1", and the rate, Play Games and ad services.
/// </summary>
public class ShopAndServiceTests : Play {

	/// <summary>
	/// Single throws if two buttons share a number.
	/// </summary>
	static BuyUI Button (int arrowNumb) {
		return All<BuyUI> ().Single (b => b.arrowNumb == arrowNumb);
	}

	[Fact]
	public void TheShopLaysOutAButtonPerArrowShowingTheArrowWhenOwnedElseItsPrice () {
		// Arrow 2 starts owned through its prefs key.
		Start ("arrowBuy2=1");
		Run ("tap shop RunSceneShop", "wait 0.1");
		Assert.Equal ("1", Engine.scene);
		Assert.Equal (new[] { 0, 1, 2 }, All<BuyUI> ().Select (b => b.arrowNumb).OrderBy (n => n));
		Assert.Equal (new[] { 0, 25, 50 }, Enumerable.Range (0, 3).Select (n => Button (n).price));
		// Owned arrows show the arrow and hide the price; arrow 0 is owned without buying, and its
		// ownership is saved.
		Assert.True (Button (0).arrowNew.activeSelf && !Button (0).priceText.enabled);
		Assert.True (!Button (1).arrowNew.activeSelf && Button (1).priceText.enabled);
		Assert.Equal ("25", Button (1).priceText.text);
		Assert.True (Button (2).arrowNew.activeSelf);
		Assert.Equal (1, Saved ("arrowBuy0"));
	}

	[Fact]
	public void TheShopsButtonsGoThreeToARow () {
		Start ();
		// Loads the shop directly so the list and button count can be changed before the wait lets
		// the buttons be built.
		Engine.LoadScene ("1");
		ArrowList arrowList = All<ArrowList> ().Single ();
		arrowList.arrow = Enumerable.Repeat (arrowList.arrow[0], 7).ToArray ();
		All<BuyUICreator> ().Single ().howManyButtons = 7;
		Run ("wait 0.1");
		Vector3[] places = Enumerable.Range (0, 7).Select (n => ((RectTransform)Button (n).transform).anchoredPosition3D).ToArray ();
		// Three to a row: x steps -40, 0, 40, and each new row is 40 lower.
		Assert.Equal (new[] { -40f, 0, 40, -40, 0, 40, -40 }, places.Select (p => p.x));
		Assert.Equal (new[] { 40f, 40, 40, 0, 0, 0, -40 }, places.Select (p => p.y));
	}

	[Fact]
	public void TheShopBuysAnAffordableArrowRefusesAnotherAndPlaysWithAnOwnedOne () {
		Start ("starsBank=30");
		// 30 stars minus the price of 25 leaves 5, and the shop text updates at once.
		Run ("tap shop RunSceneShop", "wait 0.1", "buy 1");
		Assert.Equal (5, Saved ("starsBank"));
		Assert.Equal ("Stars 5", Get<Text> ("starsText").text);
		Assert.Equal (1, Saved ("arrowBuy1"));
		Assert.True (Button (1).arrowNew.activeSelf);

		// A price of 50 exceeds the 5 left, so nothing is bought and the wrong sound plays.
		Run ("buy 2");
		Assert.Equal (0, Saved ("arrowBuy2"));
		Assert.Equal (5, Saved ("starsBank"));
		Assert.Equal (1, All<StarsBank> ().Single ().wrongAS.plays);

		// Tapping an owned arrow saves it as the current one and opens scene "0" 0.1 to 0.3
		// seconds later, with the bomb head on the bow.
		Run ("buy 1", "wait 0.1");
		Assert.Equal (1, Saved ("arrowNumb"));
		Assert.Equal ("1", Engine.scene);
		Run ("wait 0.2");
		Assert.Equal ("0", Engine.scene);
		Assert.NotNull (GameObject.Find ("player/bow/Arrow/ArrowHead").GetComponent<ArrowHeadBomb> ());
	}

	[Fact]
	public void TheRateButtonOpensTheStorePage () {
		Start ();
		Run ("tap rate RateUITap");
		// The rate button opens the game's Play Store page.
		Assert.StartsWith ("https://play.google.com/store/apps/details?id=", Application.openedURL);
	}

	[Fact]
	public void PlayGamesShowsTheLeaderboardAndAchievementsAndReportsTheBestScore () {
		Start ("scoreBest=12");
		// After sign-in, LeaderboardShow reports the saved best score and then shows the
		// leaderboard.
		Run ("wait 0.25", "tap GPG LeaderboardShow");
		PlayGamesPlatform games = (PlayGamesPlatform)Social.Active;
		Assert.Equal (12, games.scores["YOUR_LEADERBOARD_ID"]);
		Assert.Equal (new[] { "leaderboard YOUR_LEADERBOARD_ID", "leaderboard YOUR_LEADERBOARD_ID" }, games.shown);

		// ScoreReport sends the Manager's current best, not the saved one.
		Get<Manager> ("total").scoreBest = 20;
		Run ("tap GPG ScoreReport", "tap GPG AchievementShow");
		Assert.Equal (20, games.scores["YOUR_LEADERBOARD_ID"]);
		Assert.Equal ("achievements", games.shown.Last ());
	}

	[Fact]
	public void AchievementCheckUnlocksOneAchievementPerThresholdReached () {
		// A best of 35 unlocks three achievements at 100; a best of 100 unlocks all ten.
		Start ("scoreBest=35");
		Run ("wait 0.25", "tap GPG AchievementCheck");
		PlayGamesPlatform games = (PlayGamesPlatform)Social.Active;
		Assert.Equal (new[] { "YOUR_ACHIEVEMENT_ID_0", "YOUR_ACHIEVEMENT_ID_1", "YOUR_ACHIEVEMENT_ID_2" }, games.progress.Keys.OrderBy (k => k));
		Assert.All (games.progress.Values, v => Assert.Equal (100, v));

		Get<Manager> ("total").scoreBest = 100;
		Run ("tap GPG AchievementCheck");
		Assert.Equal (Enumerable.Range (0, 10).Select (i => "YOUR_ACHIEVEMENT_ID_" + i), games.progress.Keys.OrderBy (k => k));
	}

	[Fact]
	public void AnAdIsRequestedAtTheFirstRoundAndShownAtTheNext () {
		Start ();
		// The first GameStart requests an ad but does not show it; the next round shows it without
		// a new request.
		Run ("tap total GameStart");
		Assert.Equal (1, InterstitialAd.requested);
		Assert.Equal (0, InterstitialAd.shown);
		SceneManager.LoadScene ("0");
		Run ("wait 0.1", "tap total GameStart");
		Assert.Equal (1, InterstitialAd.shown);
		Assert.Equal (1, InterstitialAd.requested);
	}
}
