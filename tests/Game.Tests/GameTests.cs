/*
 * Drives whole rounds through the host's scripted lines (taps, touches, drags, key presses, hits
 * and waits) and then inspects the shared engine's object list. Each test calls Start for a fresh
 * engine and prefs file, then alternates Run with assertions. The waits between assertions mark
 * timing windows: for example, the first bot must be absent 0.4 seconds after GameStart and
 * present by 0.6. Bots and Bot match objects by name, so a dead bot that stays on the scene still
 * counts.
 */
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Rounds of scene "0" (and "2"), played from the start as the example builds the scenes.
/// </summary>
public class GameTests : Play {

	/// <summary>
	/// Matches by name only, so dead bots left on the scene are included, as the test expecting two
	/// bots after a death relies on.
	/// </summary>
	static List<GameObject> Bots () {
		return Engine.sceneObjects.Where (o => o.name == "bot").ToList ();
	}

	/// <summary>
	/// Single throws on zero or several bots, so call this only while exactly one bot exists.
	/// </summary>
	static Stats Bot () {
		return Bots ().Single ().GetComponent<Stats> ();
	}

	[Fact]
	public void LaunchShowsTheSavedScoreAndStarsSignsInAndKeepsOneAdMobAndGPG () {
		// Each argument becomes one line of the prefs file, so these values must reach the menu
		// texts at launch.
		Start ("scoreBest=7", "starsBank=3");
		Assert.Equal ("Best Score 7", Get<Text> ("bestScoreText").text);
		Assert.Equal ("Stars 3", Get<Text> ("starsText").text);
		// Layers 8 and 11 must both ignore layer 10, while 8 and 9 still collide.
		Assert.True (Physics2D.GetIgnoreLayerCollision (8, 10) && Physics2D.GetIgnoreLayerCollision (11, 10));
		Assert.False (Physics2D.GetIgnoreLayerCollision (8, 9));
		Assert.True (Get<Camera> ("Main Camera").backgroundColor.a > 0);
		// Exactly one GUI label is expected, a frame-time and fps readout.
		Assert.Matches (@"ms \(\d+ fps\)", GUI.labels.Single ());
		// Before any time passes, no social platform is active yet.
		Assert.Null (Social.Active);

		Run ("wait 0.25");
		Assert.True (Social.localUser.authenticated);
		// Kept so the test can check that reloading scene 0 reuses these instances instead of
		// adding second copies.
		AdMob adMob = AdMob.instance;
		GPG gpg = GPG.instance;
		SceneManager.LoadScene ("0");
		Run ("wait 0.1");
		Assert.Same (adMob, All<AdMob> ().Single ());
		Assert.Same (gpg, All<GPG> ().Single ());
	}

	[Fact]
	public void StartingARoundSpawnsOneBotOnItsBlockAndHidesTheMenu () {
		Start ();
		// GameStart hides the menu at once, but 0.4 seconds is still too early for a bot.
		Run ("tap total GameStart", "wait 0.4");
		Assert.Empty (Bots ());
		Assert.False (Get<Text> ("bestScoreText").enabled || Get<Text> ("starsText").enabled);
		Assert.Null (GameObject.Find ("buttonPanel"));
		Assert.Null (GameObject.Find ("startButton"));
		// The first round requests one interstitial ad.
		Assert.Equal (1, InterstitialAd.requested);

		// By 0.6 seconds after the tap, one bot stands at a position inside these bounds.
		Run ("wait 0.2");
		Vector3 bot = Bots ().Single ().transform.position;
		Assert.InRange (bot.x, 4, 23);
		Assert.InRange (bot.y, -10, 11);
		Vector3 block = All<BlockBot> ().Single ().transform.position;
		Assert.Equal (bot.x, block.x);
		// The block shares the bot's x and sits 7.1 below it, compared to 3 decimals.
		Assert.Equal (bot.y - 7.1f, block.y, 3);

		// Tapping GameStart again during a round must not add a second bot or block.
		Run ("tap total GameStart", "wait 1");
		Assert.Single (Bots ());
		Assert.Single (All<BlockBot> ());
	}

	[Fact]
	public void ThePlayerAimsByDraggingAndShootsOnRelease () {
		Start ();
		Transform bow = GameObject.Find ("player/bow").transform;
		Arrow arrow = bow.FindChild ("Arrow").GetComponent<Arrow> ();
		// The drag vector is (-100, 50), so the bow and the left hand both turn to atan2(50,
		// -100), about 153.4 degrees.
		Run ("touch 600 300", "drag 500 350", "wait 0.1");
		float angle = Mathf.Atan2 (50, -100) * Mathf.Rad2Deg;
		Assert.Equal (angle, bow.rotation.eulerAngles.z, 3);
		Assert.Equal (angle, GameObject.Find ("player/handLeft2").transform.rotation.eulerAngles.z, 3);

		// Drag (-100, 50) of 200 for full power: the arrow goes the other way at 25 x 0.559.
		Run ("release 500 350");
		// After release, the arrow has left the bow, has no parent, and starts at the bow's
		// position.
		Assert.Null (bow.FindChild ("Arrow"));
		Assert.Null (arrow.transform.parent);
		Assert.Equal ((Vector2)bow.position, (Vector2)arrow.transform.position);
		Vector2 velocity = arrow.GetComponent<Rigidbody2D> ().velocity;
		// The direction (100, -50) normalised is (0.894, -0.447); times 13.98 this gives 12.5 and
		// -6.25.
		Assert.Equal (12.5f, velocity.x, 3);
		Assert.Equal (-6.25f, velocity.y, 3);

		// At 0.1 seconds after release the head collider is still off; by 0.15 all three colliders
		// are on.
		Run ("wait 0.1");
		Assert.False (arrow.arrowHeadColl.enabled);
		Run ("wait 0.05");
		Assert.True (arrow.arrowColl.enabled && arrow.arrowHeadColl.enabled && arrow.arrowTailColl.enabled);
		// ArrowCollStop switches all three colliders off together.
		arrow.ArrowCollStop ();
		Assert.False (arrow.arrowColl.enabled || arrow.arrowHeadColl.enabled || arrow.arrowTailColl.enabled);
		// A new arrow returns to the bow between 0.35 and 0.45 seconds after release.
		Run ("wait 0.25");
		Assert.Null (bow.FindChild ("Arrow"));
		Run ("wait 0.1");
		Assert.NotNull (bow.FindChild ("Arrow"));
	}

	[Fact]
	public void AnOverlapHoldsTheArrowsCollidersUntilItEndsButAStarDoesNot () {
		Start ();
		Run ("touch 600 300", "release 400 400");
		Arrow first = Flying ().Single ();
		// The star is touched by CheckField, yet 0.15 seconds later the head collider is on, so a
		// star does not hold the colliders.
		Physics2D.Contact (first.transform.FindChild ("CheckField").GetComponent<Collider2D> (), Get<Collider2D> ("star"), Vector2.zero);
		Run ("wait 0.15");
		Assert.True (first.arrowHeadColl.enabled);

		// The half-second wait lets the bow reload before the second shot.
		Run ("wait 0.5", "touch 600 300", "release 400 400");
		Arrow second = Flying ().Last ();
		Collider2D field = second.transform.FindChild ("CheckField").GetComponent<Collider2D> ();
		Collider2D torso = Get<Collider2D> ("player/torso0");
		// While CheckField overlaps the player's torso, all colliders stay off even after 0.5
		// seconds.
		Physics2D.Contact (field, torso, Vector2.zero);
		Run ("wait 0.5");
		Assert.False (second.arrowColl.enabled || second.arrowHeadColl.enabled || second.arrowTailColl.enabled);
		// Once the overlap ends, the colliders come back within 0.1 seconds.
		Physics2D.Separate (field, torso);
		Run ("wait 0.1");
		Assert.True (second.arrowColl.enabled && second.arrowHeadColl.enabled && second.arrowTailColl.enabled);
	}

	[Fact]
	public void ABotShootsAtThePlayersHeadEveryFireRateUntilItDies () {
		Start ();
		// 2.4 seconds after GameStart, the bot still has not shot.
		Run ("tap total GameStart", "wait 0.6", "wait 1.8");
		Assert.Empty (Flying ());
		BowAim bowAim = GameObject.Find ("bot/bow").GetComponent<BowAim> ();
		Transform head = GameObject.Find ("player/head").transform;
		Assert.Same (head, bowAim.targetTran);
		// Steps in frames of about 0.016 seconds until the bot's first arrow; the loop never ends
		// if no arrow appears.
		while (Flying ().Count == 0) {
			Run ("wait 0.016");
		}
		Vector2 velocity = Flying ().Single ().GetComponent<Rigidbody2D> ().velocity;
		// A speed of 25 means the bot shoots at full power.
		Assert.Equal (25, velocity.magnitude, 3);
		// Along the arrow's line, the aim point at the head's x lies within the wandering offset.
		Vector3 bow = bowAim.bowShaftTran.position;
		// Extends the arrow's line from the bow to the head's x: y = bowY + (vy / vx) * (headX -
		// bowX).
		float aimY = bow.y + velocity.y / velocity.x * (head.position.x - bow.x);
		Assert.InRange (aimY, head.position.y - 4, head.position.y + 6);

		Run ("wait 2");
		// Within 2 more seconds the bot has fired exactly one more arrow.
		Assert.Equal (2, Flying ().Count);
		// With HP at 0, the count stays at 2 for 3 seconds, so a dead bot stops firing.
		Bot ().HP = 0;
		Run ("wait 3");
		Assert.Equal (2, Flying ().Count);
	}

	[Fact]
	public void AnArrowHittingTheHeadHurtsWeakensBleedsSoundsFlashesAndPins () {
		Start ();
		Run ("tap total GameStart", "wait 0.6", "touch 600 300", "release 400 400", "wait 0.2");
		Arrow arrow = Flying ().Single ();
		Stats bot = Bot ();
		GameObject head = GameObject.Find ("bot/head");
		SpriteRenderer headSprite = head.GetComponent<SpriteRenderer> ();

		// The host's hit line makes the player's flying arrow touch the named object.
		Run ("hit bot/head");
		// Damage 10 x the head's bonus 2; its fixed joint loses 20 x that.
		Assert.Equal (80, bot.HP);
		Assert.Equal (100, head.GetComponent<FixedJoint2D> ().breakForce);
		Assert.Equal (80, Get<ParticleSystem> ("bloodPar").emitted);
		// The hit-place sound plays exactly once.
		Assert.Equal (1, Get<HitPlaceAS> ("hitPlaceAS").audioSource.plays);
		// The arrow head is pinned by an enabled hinge to the head's rigidbody, with a break force
		// between 250 and 300.
		HingeJoint2D pin = arrow.arrowHead.GetComponent<HingeJoint2D> ();
		Assert.True (pin.enabled);
		Assert.Same (head.GetComponent<Rigidbody2D> (), pin.connectedBody);
		Assert.InRange (pin.breakForce, 250, 300);

		Run ("wait 1");
		// The head flashes: green drops below 0.5 within a second, then by 8 seconds it is back to
		// 0.8 green at full alpha.
		Assert.True (headSprite.color.g < 0.5f);
		Run ("wait 7");
		Assert.Equal (0.8f, headSprite.color.g, 2);
		Assert.Equal (1, headSprite.color.a, 2);
	}

	[Fact]
	public void ARocketArrowGetsItsPushesOnce0point4SecondsAfterRelease () {
		// Saved arrowNumb 2 gives the player the rocket arrow.
		Start ("arrowNumb=2");
		// Pulled to the right, the rocket flies left, and its push must follow it.
		Run ("touch 600 300", "release 800 400");
		Arrow rocket = Flying ().Single ();
		ArrowHeadRocket launcher = rocket.GetComponent<ArrowHeadRocket> ();
		Rigidbody2D body = rocket.GetComponent<Rigidbody2D> ();
		Run ("wait 0.35");
		// No push has fired at 0.35 seconds; one has by 0.45, and it lowers x velocity by more
		// than 10, so the arrow flies further left.
		Assert.Equal (0, launcher.rocketPar0.plays);
		float speed = body.velocity.x;
		Run ("wait 0.1");
		Assert.Equal (1, launcher.rocketPar0.plays);
		Assert.True (body.velocity.x < speed - 10);
		Run ("wait 1");
		// A second later there is still only one play, so the push happens once.
		Assert.Equal (1, launcher.rocketPar0.plays);
	}

	[Fact]
	public void ABombHeadBlastsTheFirstBodyItTouchesOnce () {
		// Saved arrowNumb 1 gives the bomb arrow head.
		Start ("arrowNumb=1");
		Run ("tap total GameStart", "wait 0.6", "touch 600 300", "release 400 400", "wait 0.2");
		ArrowHead head = Flying ().Single ().arrowHead.GetComponent<ArrowHead> ();
		ArrowHeadBomb bomb = head.GetComponent<ArrowHeadBomb> ();
		// A bomb head carries no hinge, so it never pins.
		Assert.Null (head.GetComponent<HingeJoint2D> ());
		Run ("hit bot/torso1");
		// On the first touch the blast plays once, the head's damage becomes 1, and the bomb
		// component is removed.
		Assert.Equal (1, bomb.boomPar0.plays);
		Assert.Equal (1, head.damage);
		Assert.Null (head.GetComponent<ArrowHeadBomb> ());
		Run ("hit bot/torso2");
		// Because the bomb component is gone, a second touch adds no blast.
		Assert.Equal (1, bomb.boomPar0.plays);
	}

	[Fact]
	public void ABotThatDiesScoresOnceAndItsBlockDropsForTheNextBot () {
		Start ();
		Run ("tap total GameStart", "wait 0.6");
		Stats bot = Bot ();
		Rigidbody2D block = All<BlockBot> ().Single ().GetComponent<Rigidbody2D> ();
		bot.HP = 0;
		Run ("wait 0.1");
		// Calling Dead again after the death must not add a second point; the score stays 1.
		bot.Dead ();
		Run ("wait 0.1");
		Assert.True (bot.dead);
		Assert.Equal (1, Get<Manager> ("total").score);
		Assert.Equal ("Score 1", Get<Text> ("scoreText").text);

		// 1.9 seconds after HP reached 0 the block is still kinematic; by 2.1 seconds it drops.
		Run ("wait 1.7");
		Assert.True (block.isKinematic);
		Run ("wait 0.2");
		Assert.False (block.isKinematic);
		Run ("wait 4");
		// Unity-style false means the block has been destroyed.
		Assert.False (block);
		// A new live bot has appeared, the dead one remains, and the score is still 1.
		Assert.Equal (2, Bots ().Count);
		Assert.Single (Bots (), b => !b.GetComponent<Stats> ().dead);
		Assert.Equal (1, Get<Manager> ("total").score);
	}

	[Fact]
	public void ThePlayersDeathSavesTheBestScoreAndTheRoundsStarsThenRestarts () {
		Start ("starsBank=2");
		// Hitting the star collects it and removes it from the scene.
		Run ("tap total GameStart", "wait 0.6", "touch 600 300", "release 400 400", "wait 0.2", "hit star");
		Assert.Null (GameObject.Find ("star"));
		Bot ().HP = 0;
		Run ("wait 0.1");
		Get<Stats> ("player").HP = 0;
		Run ("wait 0.1");
		// On the player's death the best score is saved and shown at once, and the text shows 2
		// banked stars plus this round's 1.
		Assert.Equal (1, Saved ("scoreBest"));
		Assert.Equal ("Best Score 1", Get<Text> ("bestScoreText").text);
		Assert.Equal ("Stars 3", Get<Text> ("starsText").text);
		// The saved bank only changes to 3 within the following 0.1 seconds.
		Assert.Equal (2, Saved ("starsBank"));
		Run ("wait 0.1");
		Assert.Equal (3, Saved ("starsBank"));

		Manager manager = Get<Manager> ("total");
		// The scene is still the same 3.9 seconds after the death and is reloaded by 4.1, with a
		// new Manager.
		Run ("wait 3.7");
		Assert.Same (manager, Get<Manager> ("total"));
		Run ("wait 0.2");
		Assert.NotSame (manager, Get<Manager> ("total"));
		Assert.Equal ("0", Engine.scene);
		Assert.Equal ("Best Score 1", Get<Text> ("bestScoreText").text);
		Assert.Equal ("Stars 3", Get<Text> ("starsText").text);
	}

	[Fact]
	public void SpacePausesAndResumesAndEscapeQuits () {
		Start ();
		// Space sets timeScale to 0, so no bot appears during the second that follows.
		Run ("tap total GameStart", "key Space", "wait 1");
		Assert.Equal (0, Time.timeScale);
		Assert.Empty (Bots ());
		// A second Space restores timeScale to 1, and the bot then appears within 0.6 seconds.
		Run ("key Space", "wait 0.6");
		Assert.Equal (1, Time.timeScale);
		Assert.Single (Bots ());
		Run ("key Escape");
		Assert.True (host.quit);
	}

	[Fact]
	public void TheTwoPlayerSceneRestartsIntoItselfAndEscapeGoesBack () {
		Start ();
		// The host's load line opens scene "2", whose Manager has twoPlayerMod set.
		Run ("load 2", "wait 0.1");
		Assert.True (Get<Manager> ("total").twoPlayerMod);
		Get<Stats> ("player").HP = 0;
		// After the player's death, the round restarts into scene "2" again.
		Run ("wait 4.1");
		Assert.Equal ("2", Engine.scene);
		// Escape in scene "2" returns to scene "0" instead of quitting.
		Run ("key Escape");
		Assert.Equal ("0", Engine.scene);
		Assert.False (Get<Manager> ("total").twoPlayerMod);
		Assert.False (host.quit);
	}

	[Fact]
	public void ATouchPushesTheDroppingBlockAwayFromIt () {
		Start ();
		Run ("tap total GameStart", "wait 0.6");
		Bot ().HP = 0;
		// 2.1 seconds after the bot's death the block is dropping, with no sideways speed yet.
		Run ("wait 2.1");
		Rigidbody2D block = All<BlockBot> ().Single ().GetComponent<Rigidbody2D> ();
		Assert.Equal (0, block.velocity.x);
		// A touch at the left edge pushes the block right, to positive x.
		Run ("touch 0 360", "wait 0.02");
		Assert.True (block.velocity.x > 0);
	}
}
