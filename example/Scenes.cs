/*
 * Builds the scenes in code, registered under the names "0", "1" and "2". Game adds a camera, the
 * arrow prefabs, the "total" object carrying Manager and BotSpawn with its UI texts, ad and Play
 * Games objects, hit sound, blood particles, ground, a star, the player and the bot and block
 * prefabs. Shop adds a camera, the arrow prefabs, an ArrowList, a StarsBank and one template buy
 * button for BuyUICreator to copy. Names matter here: Star and Stats look up "total", Host looks
 * up "total" and "bloodPar", Star checks for "ArrowHead", and Stats ends the round only for
 * "player".
 */
using DigitalRuby.BowAndArrow;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds scenes "0" (the game), "1" (the shop) and "2" (two players) in code, with just the objects
/// the scripts find, reference or instantiate, under the names they use. Sprites and sounds are
/// blank placeholders.
/// </summary>
public static class Scenes {

	public static void Register () {
		// Scenes "0" and "2" share one builder and differ only in the two-player flag.
		Engine.AddScene ("0", () => Game (false));
		Engine.AddScene ("1", Shop);
		Engine.AddScene ("2", () => Game (true));
	}

	/// <summary>
	/// Once parented, x and y are local to the parent; with no parent, the object is a root object
	/// at that point in the world.
	/// </summary>
	static GameObject Make (string name, GameObject parent, float x, float y) {
		GameObject go = new GameObject (name);
		if (parent != null) {
			go.transform.SetParent (parent.transform);
		}
		go.transform.localPosition = new Vector3 (x, y, 0);
		return go;
	}

	static Text MakeText (string name, GameObject parent) {
		return Make (name, parent, 0, 0).AddComponent<Text> ();
	}

	static MainCamera MakeCamera () {
		// With the stub's 1280 x 720 screen, an orthographic size of 16 shows 32 units high and
		// about 56.9 wide, centred on (4, 0).
		GameObject cameraObj = Make ("Main Camera", null, 4, 0);
		Camera camera = cameraObj.AddComponent<Camera> ();
		camera.orthographicSize = 16;
		MainCamera mainCamera = cameraObj.AddComponent<MainCamera> ();
		mainCamera.camera = camera;
		return mainCamera;
	}

	static void Game (bool twoPlayerMod) {
		MainCamera mainCamera = MakeCamera ();
		mainCamera.gameObject.AddComponent<FPSDisplay> ();

		// Each build makes a fresh set of arrow prefabs for its own scene.
		GameObject[] arrows = Arrows ();

		// Star, Stats and Host find this object by the name "total", so the name must stay.
		GameObject total = Make ("total", null, 0, 0);
		Manager manager = total.AddComponent<Manager> ();
		BotSpawn botSpawn = total.AddComponent<BotSpawn> ();
		manager.BotSpawn = botSpawn;
		manager.MainCamera = mainCamera;
		manager.twoPlayerMod = twoPlayerMod;

		GameObject canvas = Make ("canvas", null, 0, 0);
		manager.scoreUIText = MakeText ("scoreText", canvas);
		manager.scoreBestUIText = MakeText ("bestScoreText", canvas);
		manager.starsUIText = MakeText ("starsText", canvas);
		manager.gameStartUIObj = Make ("startButton", canvas, 0, 0);
		manager.buttonPanelObj = Make ("buttonPanel", canvas, 0, 0);
		Make ("shop", manager.buttonPanelObj, 0, 0).AddComponent<ShopUI> ();
		Make ("rate", manager.buttonPanelObj, 0, 0).AddComponent<RateUI> ();

		Make ("adMob", null, 0, 0).AddComponent<AdMob> ();
		Make ("GPG", null, 0, 0).AddComponent<GPG> ().Manager = manager;

		GameObject hitPlaceASObj = Make ("hitPlaceAS", null, 0, 0);
		HitPlaceAS hitPlaceAS = hitPlaceASObj.AddComponent<HitPlaceAS> ();
		hitPlaceAS.audioSource = hitPlaceASObj.AddComponent<AudioSource> ();
		hitPlaceAS.hitPlaceClip = new AudioClip[] { new AudioClip { name = "hit0" }, new AudioClip { name = "hit1" } };
		// Host.Show finds "bloodPar" by name to report blood apart from other particle effects.
		Make ("bloodPar", null, 0, 0).AddComponent<ParticleSystem> ();

		// The ground sits at y = -40, well below the fighters.
		GameObject ground = Make ("ground", null, 0, -40);
		ground.AddComponent<BoxCollider2D> ();
		ground.AddComponent<BowDemoScript> ().Ground = ground;

		// A trigger, so an arrow's "ArrowHead" child can pass through it and collect it.
		GameObject star = Make ("star", null, -2, 4);
		star.AddComponent<CircleCollider2D> ().isTrigger = true;
		star.AddComponent<Star> ();

		// The name "player" makes this fighter's death end the round, while any other fighter's
		// death scores.
		Fighter ("player", -16, -4, arrows, false);
		// The bot is built like the player at the origin, then made a prefab for BotSpawn. Its
		// BowAim makes it shoot on a timer.
		botSpawn.botPrefab = Engine.Prefab (Fighter ("bot", 0, 0, arrows, true));

		// The block prefab is kinematic and carries an ExplosionForce2D with power 10 and radius
		// 60.
		GameObject block = Engine.Prefab (Make ("block", null, 0, 0));
		block.AddComponent<Rigidbody2D> ().isKinematic = true;
		block.AddComponent<BoxCollider2D> ();
		block.AddComponent<BlockBot> ();
		ExplosionForce2D explosion = block.AddComponent<ExplosionForce2D> ();
		explosion.Power = 10;
		explosion.Radius = 60;
		botSpawn.blockPrefab = block;
	}

	/// <summary>
	/// A fighter: Stats on the root, the body parts as direct children, and the bow.
	/// </summary>
	static GameObject Fighter (string name, float x, float y, GameObject[] arrows, bool bot) {
		// The root holds Stats with 100 HP. The body parts and the bow are its children, all
		// positioned relative to it.
		GameObject root = Make (name, null, x, y);
		Stats stats = root.AddComponent<Stats> ();
		stats.HP = 100;

		// torso0 has no body to connect to, so Part hinges it to the world, breaking at a force of
		// 1000.
		Rigidbody2D torso0 = Part (root, "torso0", 0, 0, null, 1000);
		torso0.gameObject.AddComponent<Torso0HitPlace> ().damageBonus = 1;
		Rigidbody2D torso1 = Part (root, "torso1", 0, -1, torso0, 600);
		torso1.gameObject.AddComponent<Torso1HitPlace> ().damageBonus = 1;
		Rigidbody2D torso2 = Part (root, "torso2", 0, -2, torso1, 600);
		torso2.gameObject.AddComponent<Torso2HitPlace> ().damageBonus = 1;

		// A break force of 0 means Part adds no hinge. The head is instead held to torso0 by a
		// FixedJoint2D that breaks at 500.
		Rigidbody2D head = Part (root, "head", 0, 1.5f, torso0, 0);
		// Damage bonuses run 2 for the head, 1 for torso parts, 0.7 for upper limbs and 0.5 for
		// lower limbs.
		head.gameObject.AddComponent<HeadHitPlace> ().damageBonus = 2;
		FixedJoint2D headFixJo = head.gameObject.AddComponent<FixedJoint2D> ();
		headFixJo.connectedBody = torso0;
		headFixJo.breakForce = 500;
		Head headScript = head.gameObject.AddComponent<Head> ();
		headScript.parentObj = root;
		headScript.Stats = stats;
		headScript.headTran = head.transform;
		headScript.thisFixJo = headFixJo;
		// torso0 has this hinge because its break force of 1000 is above 0.
		headScript.torso0HinJo = torso0.GetComponent<HingeJoint2D> ();
		headScript.audioSource = head.gameObject.AddComponent<AudioSource> ();
		headScript.headBloodPar = head.gameObject.AddComponent<ParticleSystem> ();

		Rigidbody2D legLeft0 = Part (root, "legLeft0", -0.3f, -3, torso2, 400);
		legLeft0.gameObject.AddComponent<LegLeft0HitPlace> ().damageBonus = 0.7f;
		Part (root, "legLeft1", -0.3f, -4, legLeft0, 400).gameObject.AddComponent<LegLeft1HitPlace> ().damageBonus = 0.5f;
		Rigidbody2D legRight0 = Part (root, "legRight0", 0.3f, -3, torso2, 400);
		legRight0.gameObject.AddComponent<LegRight0HitPlace> ().damageBonus = 0.7f;
		Part (root, "legRight1", 0.3f, -4, legRight0, 400).gameObject.AddComponent<LegRight1HitPlace> ().damageBonus = 0.5f;

		// The right arm chains handRight0, handRight1 and handRight2 outward along negative x.
		Rigidbody2D handRight0 = Part (root, "handRight0", -0.5f, 0, torso0, 400);
		handRight0.gameObject.AddComponent<HandRight0HitPlace> ().damageBonus = 0.7f;
		Rigidbody2D handRight1 = Part (root, "handRight1", -1, 0, handRight0, 400);
		handRight1.gameObject.AddComponent<HandRight1HitPlace> ().damageBonus = 0.5f;
		Part (root, "handRight2", -1.5f, 0, handRight1, 400).gameObject.AddComponent<HandRight2HitPlace> ().damageBonus = 0.5f;

		// Only the bot's bow gets BowAim. BowScript reads its presence to choose timed shooting
		// over touch aiming.
		GameObject bow = Make ("bow", root, 2.5f, 0.5f);
		if (bot) {
			BowAim bowAim = bow.AddComponent<BowAim> ();
			bowAim.bowShaftTran = bow.transform;
		}
		// Every fighter's ArrowSet shares the same array of arrow prefabs.
		bow.AddComponent<ArrowSet> ().arrow = arrows;
		bow.AddComponent<BowScript> ().Stats = stats;

		// The left arm holds the bow: each part turns with the one before it.
		Rigidbody2D handLeft00 = Part (root, "handLeft00", 0.5f, 0.5f, torso0, 400);
		// This HitPlace is plain and has no damageBonus set.
		handLeft00.gameObject.AddComponent<HitPlace> ();
		HandLeft00 handLeft00Script = handLeft00.gameObject.AddComponent<HandLeft00> ();
		handLeft00Script.BowShaftTran = bow.transform;
		handLeft00Script.handLeft00Rigi = handLeft00;
		Rigidbody2D handLeft0 = Part (root, "handLeft0", 1, 0.5f, handLeft00, 400);
		handLeft0.gameObject.AddComponent<HandLeft0HitPlace> ().damageBonus = 0.7f;
		HandLeft0 handLeft0Script = handLeft0.gameObject.AddComponent<HandLeft0> ();
		handLeft0Script.handLeft00Tran = handLeft00.transform;
		handLeft0Script.handLeft0Rigi = handLeft0;
		Rigidbody2D handLeft1 = Part (root, "handLeft1", 1.5f, 0.5f, handLeft0, 400);
		handLeft1.gameObject.AddComponent<HandLeft1HitPlace> ().damageBonus = 0.5f;
		HandLeft1 handLeft1Script = handLeft1.gameObject.AddComponent<HandLeft1> ();
		handLeft1Script.handLeft0Tran = handLeft0.transform;
		handLeft1Script.handLeft1Rigi = handLeft1;
		Rigidbody2D handLeft2 = Part (root, "handLeft2", 2, 0.5f, handLeft1, 400);
		handLeft2.gameObject.AddComponent<HandLeft2HitPlace> ().damageBonus = 0.5f;
		HandLeft2 handLeft2Script = handLeft2.gameObject.AddComponent<HandLeft2> ();
		handLeft2Script.handLeft1Tran = handLeft1.transform;
		handLeft2Script.handLeft2Rigi = handLeft2;
		handLeft2Script.Stats = stats;
		return root;
	}

	/// <summary>
	/// A body part held by a hinge to the part before it (to the world for none); no hinge for a
	/// break force of 0.
	/// </summary>
	static Rigidbody2D Part (GameObject root, string name, float x, float y, Rigidbody2D connectedBody, float breakForce) {
		GameObject part = Make (name, root, x, y);
		// Each part gets a blank sprite named after the part.
		part.AddComponent<SpriteRenderer> ().sprite = new Sprite { name = name };
		Rigidbody2D rigi = part.AddComponent<Rigidbody2D> ();
		part.AddComponent<BoxCollider2D> ();
		// A break force of 0 skips the hinge entirely, so the caller must hold the part some other
		// way.
		if (breakForce > 0) {
			HingeJoint2D hinge = part.AddComponent<HingeJoint2D> ();
			hinge.connectedBody = connectedBody;
			hinge.breakForce = breakForce;
		}
		return rigi;
	}

	/// <summary>
	/// The arrow prefabs: plain, bomb head and rocket. As with BowAim, the shaft points away from
	/// where the arrow goes: the head is ahead on local -x, the tail on +x.
	/// </summary>
	static GameObject[] Arrows () {
		// The arguments are fire speed, damage, fire rate and cooldown; the plain arrow uses 25,
		// 10, 2 and 0.5.
		GameObject plain = Arrow ("arrow0", 25, 10, 2, 0.5f);

		GameObject bomb = Arrow ("arrow1", 22, 10, 2.5f, 0.8f);
		// Child 0 is the head, because Arrow creates the head before the tail and CheckField.
		// Reordering that code would break this lookup.
		GameObject bombHead = bomb.transform.GetChild (0).gameObject;
		// At -0.3 on the head, the blast point lies a little further ahead along -x.
		GameObject blastPoint = Make ("blastPoint", bombHead, -0.3f, 0);
		ArrowHeadBomb arrowHeadBomb = bombHead.AddComponent<ArrowHeadBomb> ();
		arrowHeadBomb.blastPointTran = blastPoint.transform;
		arrowHeadBomb.boomPar0 = blastPoint.AddComponent<ParticleSystem> ();
		arrowHeadBomb.boomPar1 = blastPoint.AddComponent<ParticleSystem> ();
		arrowHeadBomb.expForce = 3000;
		arrowHeadBomb.expRadius = 5;
		arrowHeadBomb.expForceArrowHead = 500;
		arrowHeadBomb.expRadiusArrowHead = 2;

		// The rocket point at +1.2 lies behind the tail (+1). The head point at -0.8 lies just
		// short of the head (-1).
		GameObject rocket = Arrow ("arrow2", 18, 12, 3, 1);
		GameObject rocketPoint = Make ("rocketPoint", rocket, 1.2f, 0);
		GameObject rocketHeadPoint = Make ("rocketHeadPoint", rocket, -0.8f, 0);
		ArrowHeadRocket arrowHeadRocket = rocket.AddComponent<ArrowHeadRocket> ();
		arrowHeadRocket.Arrow = rocket.GetComponent<Arrow> ();
		arrowHeadRocket.arrowBody = rocket.GetComponent<Rigidbody2D> ();
		// Child 0 is again the head created in Arrow.
		arrowHeadRocket.arrowHeadBody = rocket.transform.GetChild (0).GetComponent<Rigidbody2D> ();
		arrowHeadRocket.blastArrowPointTran = rocketPoint.transform;
		arrowHeadRocket.blastArrowHeadPointTran = rocketHeadPoint.transform;
		arrowHeadRocket.rocketPar0 = rocketPoint.AddComponent<ParticleSystem> ();
		arrowHeadRocket.rocketPar1 = rocketHeadPoint.AddComponent<ParticleSystem> ();
		arrowHeadRocket.expForce = 2000;
		arrowHeadRocket.expRadius = 3;
		arrowHeadRocket.expForceArrowHead = 500;
		arrowHeadRocket.expRadiusArrowHead = 3;
		return new GameObject[] { plain, bomb, rocket };
	}

	/// <summary>
	/// The shaft with its head (child 0), its tail and the CheckField trigger.
	/// </summary>
	static GameObject Arrow (string name, float fireSpeed, int damage, float fireRate, float cooldown) {
		// The shaft is made a prefab first; the components and children are added to it
		// afterwards.
		GameObject shaft = Engine.Prefab (Make (name, null, 0, 0));
		Arrow arrow = shaft.AddComponent<Arrow> ();
		Rigidbody2D shaftRigi = shaft.AddComponent<Rigidbody2D> ();
		// The shaft stays kinematic until BowScript.Shoot turns this off and gives it a velocity.
		shaftRigi.isKinematic = true;
		arrow.arrowColl = shaft.AddComponent<BoxCollider2D> ();
		// All three arrow colliders start disabled. After launch, Shoot calls
		// Arrow.ArrowCollMakeTrueInvoke.
		arrow.arrowColl.enabled = false;
		arrow.arrowTran = shaft.transform;
		arrow.fireSpeed = fireSpeed;
		arrow.damage = damage;
		arrow.fireRate = fireRate;
		arrow.cooldown = cooldown;

		// The name "ArrowHead" is what Star checks for. Host.Hit uses this head's collider as the
		// hitting body.
		GameObject head = Make ("ArrowHead", shaft, -1, 0);
		ArrowHead arrowHead = head.AddComponent<ArrowHead> ();
		arrowHead.arrowHeadRigi = head.AddComponent<Rigidbody2D> ();
		arrow.arrowHeadColl = head.AddComponent<CircleCollider2D> ();
		arrow.arrowHeadColl.enabled = false;
		// The hinge starts disabled, while a fixed joint that breaks at 100 keeps the head on the
		// shaft.
		arrowHead.arrowHeadHinJo = head.AddComponent<HingeJoint2D> ();
		arrowHead.arrowHeadHinJo.enabled = false;
		arrowHead.arrowHeadFixJo = head.AddComponent<FixedJoint2D> ();
		arrowHead.arrowHeadFixJo.connectedBody = shaftRigi;
		arrowHead.arrowHeadFixJo.breakForce = 100;
		arrowHead.arrowObj = shaft;
		arrowHead.arrowRigi = shaftRigi;
		arrowHead.arrowTran = shaft.transform;
		arrowHead.arrowHeadTran = head.transform;
		arrow.arrowHead = head;

		// The tail sits opposite the head, at +1 on local x, and is held by its own fixed joint.
		GameObject tail = Make ("ArrowTail", shaft, 1, 0);
		ArrowTail arrowTail = tail.AddComponent<ArrowTail> ();
		arrowTail.arrowTailRigi = tail.AddComponent<Rigidbody2D> ();
		arrow.arrowTailColl = tail.AddComponent<CircleCollider2D> ();
		arrow.arrowTailColl.enabled = false;
		arrowTail.arrowTailFixJo = tail.AddComponent<FixedJoint2D> ();
		arrowTail.arrowTailFixJo.connectedBody = shaftRigi;
		arrowTail.arrowTailFixJo.breakForce = 100;
		arrowTail.arrowTran = shaft.transform;
		arrowTail.arrowTailTran = tail.transform;
		arrowTail.arrowObj = shaft;

		// The CheckField trigger sits at the shaft's centre and is linked back to the Arrow.
		GameObject checkField = Make ("CheckField", shaft, 0, 0);
		checkField.AddComponent<BoxCollider2D> ().isTrigger = true;
		checkField.AddComponent<CheckField> ().Arrow = arrow;
		return shaft;
	}

	static void Shop () {
		MainCamera mainCamera = MakeCamera ();
		GameObject[] arrows = Arrows ();

		ArrowList arrowList = Make ("arrowList", null, 0, 0).AddComponent<ArrowList> ();
		arrowList.arrow = arrows;
		// There are three blank skin sprites, one for each arrow prefab.
		arrowList.skinSprite = new Sprite[] { new Sprite (), new Sprite (), new Sprite () };

		GameObject canvas = Make ("canvas", null, 0, 0);
		StarsBank starsBank = canvas.AddComponent<StarsBank> ();
		starsBank.starsText = MakeText ("starsText", canvas);
		starsBank.wrongAS = canvas.AddComponent<AudioSource> ();
		starsBank.wrongAS.clip = new AudioClip { name = "wrong" };

		// Passing typeof(RectTransform) gives the object a RectTransform, which the casts below
		// rely on.
		GameObject content = new GameObject ("content", typeof (RectTransform));
		content.transform.SetParent (canvas.transform);
		GameObject instantiatePlace = new GameObject ("instantiatePlace", typeof (RectTransform));
		BuyUICreator creator = canvas.AddComponent<BuyUICreator> ();
		creator.contentTran = content.transform;
		creator.instantiatePlaceRect = (RectTransform)instantiatePlace.transform;
		// This is 3, one button for each arrow.
		creator.howManyButtons = arrows.Length;

		// The template is the button of arrow 0; BuyUICreator copies it for the others.
		GameObject buyUIZero = new GameObject ("buyUI", typeof (RectTransform));
		buyUIZero.transform.SetParent (content.transform);
		// The template sits at (-40, 40) inside content.
		buyUIZero.transform.localPosition = new Vector3 (-40, 40, 0);
		BuyUI buyUI = buyUIZero.AddComponent<BuyUI> ();
		buyUI.MainCamera = mainCamera;
		buyUI.ArrowList = arrowList;
		buyUI.BuyUICreator = creator;
		buyUI.StarsBank = starsBank;
		buyUI.priceText = MakeText ("priceText", buyUIZero);
		buyUI.buyAS = buyUIZero.AddComponent<AudioSource> ();
		// The button shares the StarsBank's refusal sound.
		buyUI.wrongAS = starsBank.wrongAS;
		creator.buyUIZero = buyUIZero;
		creator.buyUIZeroRect = (RectTransform)buyUIZero.transform;
	}
}
