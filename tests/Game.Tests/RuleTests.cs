/*
 * Checks the game's rules by placing arrow contacts directly: Shoot fires a player arrow and waits
 * until its colliders are on, and Hit sets the head's speed and then reports a contact. The
 * expected HP and break forces follow from speed, damage, part bonus and pinning; the comments
 * give the arithmetic. Later tests check deaths from a lost head or a low part, and when arrows
 * and their pieces are removed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules play rests on: hit damage, joint weakening, the head coming off, and the pinning
/// and coming apart of arrows.
/// </summary>
public class RuleTests : Play {

	// The player shoots and the arrow's colliders come on; the newest arrow is returned.
	Arrow Shoot () {
		// The drag is (-200, 100); Last is used because earlier arrows stay in flight.
		Run ("touch 600 300", "release 400 400", "wait 0.6");
		return Flying ().Last ();
	}

	// The arrow's head touches the object at the given speed.
	static void Hit (Arrow arrow, string path, float speed) {
		// The speed is set first, and only along x, so the contact sees exactly the given speed.
		arrow.arrowHead.GetComponent<Rigidbody2D> ().velocity = new Vector2 (speed, 0);
		Physics2D.Contact (arrow.arrowHead.GetComponent<Collider2D> (), Get<Collider2D> (path), Vector2.zero);
	}

	[Fact]
	public void HitDamageIsGatedBySpeedScaledAndCappedAndCutForAPinnedHead () {
		Start ();
		Stats player = Get<Stats> ("player");
		Arrow first = Shoot ();
		// At speed 1.5 there is no damage and no blood, yet the head is still pinned.
		Hit (first, "player/handLeft00", 1.5f);
		Assert.Equal (100, player.HP);
		Assert.Equal (0, Get<ParticleSystem> ("bloodPar").emitted);
		// That slow touch still pinned the head, so its next hit counts 0.2: 10 x 6 / 3 x 0.2.
		Hit (first, "player/handLeft00", 6);
		Assert.Equal (96, player.HP);
		// 10 x 2.4 / 3 with a free head.
		Hit (Shoot (), "player/handLeft00", 2.4f);
		Assert.Equal (88, player.HP, 3);
		// 10 x 6 / 3 is capped at the arrow's damage of 10.
		Hit (Shoot (), "player/handLeft00", 6);
		Assert.Equal (78, player.HP, 3);
	}

	[Fact]
	public void HitsWeakenJointsOfPlayerAndBotPartsOnlyAndNeverAnInfiniteOne () {
		Start ();
		Stats player = Get<Stats> ("player");
		// Hinge: 10 x the damage of 10 x 0.5 (the part's bonus).
		Hit (Shoot (), "player/legLeft1", 6);
		Assert.Equal (95, player.HP);
		Assert.Equal (350, Get<HingeJoint2D> ("player/legLeft1").breakForce);

		// A joint with infinite break force must stay infinite after a hit that still costs 10 HP.
		Get<HingeJoint2D> ("player/torso1").breakForce = Mathf.Infinity;
		Hit (Shoot (), "player/torso1", 6);
		Assert.Equal (85, player.HP);
		Assert.Equal (Mathf.Infinity, Get<HingeJoint2D> ("player/torso1").breakForce);

		// After the rename, hits cost no HP and weaken no joint, because only player and bot parts
		// count, yet blood still flows.
		player.gameObject.name = "fighter";
		int blood = Get<ParticleSystem> ("bloodPar").emitted;
		Hit (Shoot (), "fighter/legLeft1", 6);
		Assert.Equal (85, player.HP);
		Assert.Equal (350, Get<HingeJoint2D> ("fighter/legLeft1").breakForce);
		Assert.True (Get<ParticleSystem> ("bloodPar").emitted > blood);
	}

	[Fact]
	public void AHeadThatComesOffKillsAndLetsTheTorsoGo () {
		Start ();
		Run ("tap total GameStart", "wait 0.6");
		GameObject bot = Engine.sceneObjects.Single (o => o.name == "bot");
		Head head = GameObject.Find ("bot/head").GetComponent<Head> ();
		Rigidbody2D torso0 = GameObject.Find ("bot/torso0").GetComponent<Rigidbody2D> ();
		float torsoY = torso0.transform.position.y;
		// A break force of 5 makes the fixed joint break within the next step.
		head.thisFixJo.breakForce = 5;
		Run ("wait 0.1");
		// Losing the head kills the bot, scores 1, plays the head's sound, loops its blood, and
		// frees torso0 to fall.
		Assert.False (head.thisFixJo);
		Assert.True (bot.GetComponent<Stats> ().dead);
		Assert.Equal (1, Get<Manager> ("total").score);
		Assert.Equal (1, head.audioSource.plays);
		Assert.True (head.headBloodPar.loop);
		Assert.Null (torso0.GetComponent<HingeJoint2D> ());
		Assert.True (torso0.transform.position.y < torsoY);
	}

	[Fact]
	public void ABotAlsoDiesWhenItsHeadOrItsLeftArmFallsLow () {
		Start ();
		Run ("tap total GameStart", "wait 0.6");
		// A head at y -26 counts as fallen and kills the bot.
		GameObject.Find ("bot/head").transform.position = new Vector3 (0, -26, 0);
		Run ("wait 0.1");
		Assert.Equal (1, Get<Manager> ("total").score);
		// Waits for the next bot, then drops its left hand to y -31 to kill it too.
		Run ("wait 5.5");
		Stats next = Engine.sceneObjects.Select (o => o.GetComponent<Stats> ()).Single (s => s != null && s.name == "bot" && !s.dead);
		next.transform.FindChild ("handLeft1").position = new Vector3 (0, -31, 0);
		Run ("wait 0.1");
		Assert.True (next.dead);
		Assert.Equal (2, Get<Manager> ("total").score);
	}

	[Fact]
	public void ArrowHeadsPinWithinTheirBoundsLaterHeadsLoosenThemAndPiecesGo () {
		Start ();
		Arrow first = Shoot ();
		Hit (first, "player/torso0", 4);
		HingeJoint2D pin = first.arrowHead.GetComponent<HingeJoint2D> ();
		// A pin made at speed 4 gets 250; the second shot alone lowers it, and a speed-10 pin gets
		// 300.
		Assert.Equal (250, pin.breakForce);
		Arrow second = Shoot ();
		Assert.True (pin.breakForce < 250);
		Hit (second, "player/torso0", 10);
		Assert.Equal (300, second.arrowHead.GetComponent<HingeJoint2D> ().breakForce);

		FixedJoint2D firstHeadJoint = first.arrowHead.GetComponent<FixedJoint2D> ();
		// Four head-to-head contacts bring the first head's fixed joint to 6.25.
		for (int i = 0; i < 4; i++) {
			Physics2D.Contact (second.arrowHeadColl, first.arrowHeadColl, Vector2.zero);
		}
		Assert.Equal (6.25f, firstHeadJoint.breakForce);
		// The first head then comes off its arrow.
		Run ("wait 0.1");
		Assert.Null (first.arrowHead.transform.parent);
		first.arrowHead.transform.position = new Vector3 (0, -501, 0);
		// With its fixed joint broken and the head at y -501, the tail is removed.
		first.transform.FindChild ("ArrowTail").GetComponent<FixedJoint2D> ().breakForce = 0;
		Run ("wait 0.1");
		Assert.Null (first.transform.FindChild ("ArrowTail"));

		// An arrow at y -401 is destroyed along with its head.
		first.transform.position = new Vector3 (0, -401, 0);
		Run ("wait 0.1");
		Assert.False (first);
		Assert.False (first.arrowHead);
		// A head that touches the ground is destroyed.
		Physics2D.Contact (second.arrowHeadColl, Get<Collider2D> ("ground"), Vector2.zero);
		Run ("wait 0.1");
		Assert.False (second.arrowHead);
		// The ground lies below the bottom edge of the camera's view.
		Assert.True (Get<Transform> ("ground").position.y < Camera.main.ViewportToWorldPoint (new Vector3 (0.5f, 0, 0)).y);
	}
}
