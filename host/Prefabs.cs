// Stand-in for the game's prefab files: each prefab is registered as an asset whose builder makes
// the hierarchy, components and serialized values that the prefab would hold.
using CompleteProject;
using UnityEngine;
using UnityEngine.UI;
using Utilities.Animation;

/// <summary>
/// Holds the prefab assets that scenes and other prefabs point at. Register must run before any
/// scene builder reads these fields, and UnityPlayer.Launch calls it just before Scenes.Register.
/// </summary>
static class Prefabs {
	/// <summary>
	/// Each field holds what StandIn.RegisterPrefab returned for that prefab. Builders read some of
	/// them: Bullet in the Gun helper, Mine and Bomb in Player, ElectricLine in MatrixPoint,
	/// DrawLine and Tails in Enermy. Register assigns each of those earlier in its body than the
	/// builder that reads it.
	/// </summary>
	public static GameObject Player, Enermy, Destination, Coin, MatrixPoint, ElectricLine, Effect,
		Bomb, Mine, Bullet, DrawLine, TopGemCell, GhostBuyCell;
	/// <summary>
	/// Four enemy tail prefabs, Tail1 to Tail4 at indexes 0 to 3. Enermy receives the whole array.
	/// </summary>
	public static GameObject[] Tails = new GameObject[4];

	// Radii keep the player on one grid point at a time (points are 1.125 apart).
	const float POINT_R = 0.1f, PLAYER_R = 0.2f, ENERMY_R = 0.3f, ITEM_R = 0.2f;

	/// <summary>
	/// Registers every prefab by name with a builder that makes a fresh hierarchy. The three popups
	/// at the end also pass a path string, and their results are kept in no field.
	/// </summary>
	public static void Register() {
		// Bullet comes first because the Gun helper, run by the Player builder, puts this field
		// into each gun.
		Bullet = StandIn.RegisterPrefab("Bullet", () => {
			GameObject go = Build.Go("Bullet", null, "BULLET");
			Build.Sprite(go, "bullet");
			Build.Circle(go, 0.1f);
			go.AddComponent<Bullet>();
			return go;
		});
		// The mine's collider sits on the root while its sprite is on a separate Image child.
		// EffectControll receives that child as m_image and the root as m_parentObj.
		Mine = StandIn.RegisterPrefab("Mine", () => {
			GameObject go = Build.Go("Mine", null, "MINE");
			Build.Circle(go, 0.3f);
			Mine mine = go.AddComponent<Mine>();
			GameObject image = Build.Go("Image", go.transform);
			Build.Sprite(image, "mine");
			mine.m_mineEffect = Build.Go("MineEffect", go.transform, null, false);
			EffectControll ec = mine.m_mineEffect.AddComponent<EffectControll>();
			ec.m_parentObj = go;
			ec.m_image = image;
			// Clip events are (state, delay, method) triples: StartEffect at once and EndEffect
			// after 0.5 seconds, both in the state with the empty name.
			Build.Anim(mine.m_mineEffect, "", 0f, "StartEffect", "", 0.5f, "EndEffect");
			return go;
		});
		Bomb = StandIn.RegisterPrefab("Bomb", () => {
			GameObject go = Build.Go("Bomb", null, "BOMB");
			Build.Sprite(go, "bomb");
			Bomb bomb = go.AddComponent<Bomb>();
			bomb.m_area = Build.Go("Area", go.transform).transform;
			// The explosion child is tagged BOMB_EXPLOER and starts inactive. Its 1.2 radius
			// circle is four times the mine's 0.3, and its clip calls EndEffect one second in.
			bomb.m_expCollider = Build.Go("Explosion", go.transform, "BOMB_EXPLOER", false);
			Build.Circle(bomb.m_expCollider, 1.2f);
			EffectControll ec = bomb.m_expCollider.AddComponent<EffectControll>();
			ec.m_parentObj = go;
			ec.m_image = bomb.m_area.gameObject;
			Build.Anim(bomb.m_expCollider, "", 1f, "EndEffect");
			return go;
		});
		DrawLine = StandIn.RegisterPrefab("DrawLine", () => {
			GameObject go = Build.Go("DrawLine");
			go.AddComponent<LineRenderer>();
			go.AddComponent<DrawLine>();
			return go;
		});
		// The name is declared inside the loop, so each builder keeps its own string: index 0
		// gives Tail1 and index 3 gives Tail4. A builder that read i instead would see 4 if it ran
		// after the loop.
		for (int i = 0; i < Tails.Length; i++) {
			string name = "Tail" + (i + 1);
			Tails[i] = StandIn.RegisterPrefab(name, () => {
				GameObject go = Build.Go(name);
				Build.Sprite(go, "tail");
				go.AddComponent<EnermyTail>();
				return go;
			});
		}
		Effect = StandIn.RegisterPrefab("Effect", () => {
			GameObject go = Build.Go("Effect");
			ParticleEffect pe = go.AddComponent<ParticleEffect>();
			// Six inactive one-second particle children in fixed order: Appear1 to Appear4 at
			// indexes 0 to 3, BombExplosion at 4 and Death at 5.
			pe.m_particleArr = new GameObject[] {
				Build.Effect("Appear1", go.transform, 1f), Build.Effect("Appear2", go.transform, 1f),
				Build.Effect("Appear3", go.transform, 1f), Build.Effect("Appear4", go.transform, 1f),
				Build.Effect("BombExplosion", go.transform, 1f), Build.Effect("Death", go.transform, 1f) };
			return go;
		});
		ElectricLine = StandIn.RegisterPrefab("ElectricLine", () => {
			GameObject go = Build.Go("ElectricLine");
			ElectricLine el = go.AddComponent<ElectricLine>();
			el.m_p1Obj = Build.Go("P1", go.transform);
			el.m_p2Obj = Build.Go("P2", go.transform);
			return go;
		});
		// Grid point tagged MATRIXPOINT with four line children, a Board child and an Animator on
		// the root. Its ElectricLine field is filled from the prefab registered just above.
		MatrixPoint = StandIn.RegisterPrefab("MatrixPoint", () => {
			GameObject go = Build.Go("MatrixPoint", null, "MATRIXPOINT");
			Build.Sprite(go, "point");
			Build.Circle(go, POINT_R);
			MatrixPoint mp = go.AddComponent<MatrixPoint>();
			mp.m_rightLine = Line("RightLine", go);
			mp.m_downLine = Line("DownLine", go);
			mp.m_leftLine = Line("LeftLine", go);
			mp.m_topLine = Line("TopLine", go);
			mp.m_board = Build.Go("Board", go.transform);
			mp.m_animator = go.AddComponent<Animator>();
			mp.m_elPrefab = ElectricLine;
			return go;
		});
		Coin = StandIn.RegisterPrefab("Coin", () => {
			GameObject go = Build.Go("Coin");
			Build.Circle(go, ITEM_R);
			// Build.Sprite returns the SpriteRenderer it added to the root, and that renderer
			// becomes the coin's m_typeObj.
			go.AddComponent<Coin>().m_typeObj = Build.Sprite(go, "coin");
			return go;
		});
		Destination = StandIn.RegisterPrefab("Destination", () => {
			GameObject go = Build.Go("Destination");
			Build.Circle(go, ITEM_R);
			Destination d = go.AddComponent<Destination>();
			// Each item is an inactive child with its own sprite, so Gem draws item_Gem. One
			// Destination carries all eight.
			d.m_Gem = Item("Gem", go);
			d.m_P_Laser = Item("P_Laser", go);
			d.m_L_Laser = Item("L_Laser", go);
			d.m_C_Laser = Item("C_Laser", go);
			d.m_Gun = Item("Gun", go);
			d.m_Saw = Item("Saw", go);
			d.m_Bomb = Item("Bomb", go);
			d.m_Mine = Item("Mine", go);
			return go;
		});
		Enermy = StandIn.RegisterPrefab("Enermy", () => {
			GameObject go = Build.Go("Enermy", null, "ENERMY");
			Build.Sprite(go, "head_enemy");
			Build.Circle(go, ENERMY_R);
			Enermy e = go.AddComponent<Enermy>();
			// Enemies get the Tails array and the DrawLine prefab, both registered earlier in
			// Register.
			e.m_tailPrefabs = Tails;
			e.m_lineRender = DrawLine;
			return go;
		});
		Player = StandIn.RegisterPrefab("Player", () => {
			GameObject go = Build.Go("Player", null, "PLAYER");
			// With the player's 0.2 circle and a point's 0.1, contact reaches at most 0.3 from a
			// point's centre, far below the 1.125 spacing.
			Build.Circle(go, PLAYER_R);
			Player p = go.AddComponent<Player>();
			// The ghost sprite and its SpriteAnimation sit on an Image child, kept apart from the
			// collider on the root. The animation list holds eight looping chunks named 0 to 7.
			GameObject image = Build.Go("Image", go.transform);
			Build.Sprite(image, "ghost");
			p.m_playerImage = image.transform;
			p.m_playerAni = image.AddComponent<SpriteAnimation>();
			p.m_playerAni.m_spriteChunkList = Build.Ghosts();
			// Every weapon child starts inactive: the guns, the saw and both lasers, each tagged
			// where a tag is given.
			p.m_appearEffect = Build.Go("AppearEffect", go.transform, null, false);
			p.m_gunObject = Build.Go("Gun", go.transform, null, false);
			// Two guns share one Gun parent and shoot from points 0.3 left and 0.3 right of it.
			Gun(p.m_gunObject, "Gun_L", -0.3f);
			Gun(p.m_gunObject, "Gun_R", 0.3f);
			p.m_sawObject = Build.Go("Saw", go.transform, "SAW", false);
			Build.Circle(p.m_sawObject, 0.6f);
			p.m_sawObject.AddComponent<Saw>();
			p.m_laser_pPObject = Build.Go("Laser_P", go.transform, "LASER_P", false);
			// Laser_P is a tall strip 0.3 wide and 20 high, and Laser_L is the same strip lying
			// across. Each laser's Animator comes from the Laser helper.
			Build.Box(p.m_laser_pPObject, 0.3f, 20f);
			p.m_laser_pPObject.AddComponent<Laser_p>().m_animator = Laser(p.m_laser_pPObject);
			p.m_laser_lObject = Build.Go("Laser_L", go.transform, "LASER_L", false);
			Build.Box(p.m_laser_lObject, 20f, 0.3f);
			p.m_laser_lObject.AddComponent<Laser_l>().m_animator = Laser(p.m_laser_lObject);
			// Mine and Bomb are already set here, since Register assigns them before this builder
			// is registered.
			p.m_minePrefeb = Mine;
			p.m_bombPrefeb = Bomb;
			return go;
		});
		TopGemCell = StandIn.RegisterPrefab("TopGemCell", () => {
			// A UI cell made with a RectTransform. Its BuyGem button calls BuyGem on the component
			// made in this same builder.
			GameObject go = Build.Ui("TopGemCell");
			TopGemCell c = go.AddComponent<TopGemCell>();
			c.m_iconImage = Build.Img("Icon", go.transform);
			c.m_nameText = Build.Label("GemName", go.transform);
			c.m_cashText = Build.Label("GemPrice", go.transform);
			Build.Btn("BuyGem", go.transform, c.BuyGem);
			return go;
		});
		GhostBuyCell = StandIn.RegisterPrefab("GhostBuyCell", () => {
			GameObject go = Build.Ui("GhostBuyCell");
			GhostBuyCell c = go.AddComponent<GhostBuyCell>();
			c.m_iconImage = Build.Img("Icon", go.transform);
			c.m_nameText = Build.Label("GhostName", go.transform);
			c.m_type = Build.Label("GhostType", go.transform);
			c.m_skill = Build.Label("GhostSkill", go.transform);
			// Label returns the Text, so its GameObject is taken before being hidden.
			c.m_newLabel = Build.Label("GhostNew", go.transform, "NEW").gameObject;
			c.m_newLabel.SetActive(false);
			Image ani = Build.Img("Animation", go.transform);
			c.m_ghostAni = ani.gameObject.AddComponent<SpriteUiAnimation>();
			c.m_ghostAni.m_spriteChunkList = Build.Ghosts();
			GameObject btn = Build.Btn("Select", go.transform, c.SetBuyCell);
			c.m_btnImage = btn.GetComponent<Image>();
			c.m_btnText = Build.Label("SelectLabel", btn.transform);
			c.m_gemImage = Build.Img("GemIcon", btn.transform).gameObject;
			return go;
		});

		StandIn.RegisterPrefab("NormalPopup", () => {
			// A panel root, so its Cover blocks buttons drawn before it; it is tagged nomalpop.
			// All four buttons and the One and Two groups start inactive. Yes, OK and Create call
			// goClick, while No calls goClose.
			GameObject go = Build.Panel("NormalPopup", null, "nomalpop");
			NormalPopup p = go.AddComponent<NormalPopup>();
			p.m_animator = go.AddComponent<Animator>();
			p.m_title = Build.Label("PopupTitle", go.transform);
			p.m_message = Build.Label("PopupMessage", go.transform);
			p.m_yes = Build.Btn("Yes", go.transform, p.goClick, false);
			p.m_no = Build.Btn("No", go.transform, p.goClose, false);
			p.m_ok = Build.Btn("OK", go.transform, p.goClick, false);
			p.m_creation = Build.Btn("Create", go.transform, p.goClick, false);
			p.m_one = Build.Ui("One", go.transform, null, false);
			p.m_two = Build.Ui("Two", go.transform, null, false);
			return go;
		}, "Prefabs/NormalPopup");
		StandIn.RegisterPrefab("StackPopup", () => {
			GameObject go = Build.Panel("StackPopup");
			// Unlike NormalPopup, the Cover stays on the outer root and the StackPopup component
			// lives on the inner Popup child. That child's clip calls delete 0.3 seconds into the
			// back state.
			GameObject body = Build.Ui("Popup", go.transform);
			StackPopup p = body.AddComponent<StackPopup>();
			p.m_animator = Build.Anim(body, "back", 0.3f, "delete");
			p.m_title = Build.Label("PopupTitle", body.transform);
			p.m_message = Build.Label("PopupMessage", body.transform);
			p.m_yes = Build.Btn("Yes", body.transform, p.goClick, false);
			p.m_no = Build.Btn("No", body.transform, p.goClose, false);
			p.m_ok = Build.Btn("OK", body.transform, p.goClick, false);
			p.m_creation = Build.Btn("Create", body.transform, p.goClick, false);
			p.m_one = Build.Ui("One", body.transform, null, false);
			p.m_two = Build.Ui("Two", body.transform, null, false);
			return go;
		}, "Prefabs/StackPopup");
		StandIn.RegisterPrefab("Progress_Circle", () => {
			// A Cover with an Image and no buttons. If it is active under the main canvas,
			// Reachable drops every button drawn before it and offers none.
			GameObject go = Build.Panel("Progress_Circle");
			go.AddComponent<Image>().sprite = Build.Art("progress_circle");
			return go;
		}, "Prefabs/Progress_Circle");
	}

	/// <summary>
	/// One edge line of a grid point, drawn with the line sprite and left active.
	/// </summary>
	static GameObject Line(string name, GameObject point) {
		GameObject go = Build.Go(name, point.transform);
		Build.Sprite(go, "line");
		return go;
	}

	/// <summary>
	/// Builds an inactive item child under a Destination that draws item_ plus the name, so Saw
	/// gives item_Saw.
	/// </summary>
	static GameObject Item(string name, GameObject destination) {
		GameObject go = Build.Go(name, destination.transform, null, false);
		Build.Sprite(go, "item_" + name);
		return go;
	}

	/// <summary>
	/// Each gun is tagged GUN and fires the Bullet prefab from a ShootPoint offset by x. It has an
	/// inactive Fire child whose clip calls EndEffect after 0.1 seconds. EffectControll gets the
	/// gun as parent and the fire object itself as image.
	/// </summary>
	static void Gun(GameObject gunObject, string name, float x) {
		GameObject go = Build.Go(name, gunObject.transform, "GUN");
		Gun gun = go.AddComponent<Gun>();
		gun.m_bulletPrefeb = Bullet;
		gun.m_shootPoint = Build.Go("ShootPoint", go.transform).transform;
		gun.m_shootPoint.localPosition = new Vector3(x, 0, 0);
		gun.m_fireEffect = Build.Go("Fire", go.transform, null, false);
		EffectControll ec = gun.m_fireEffect.AddComponent<EffectControll>();
		ec.m_parentObj = go;
		ec.m_image = gun.m_fireEffect;
		Build.Anim(gun.m_fireEffect, "", 0.1f, "EndEffect");
	}

	// The laser clip: appear, light (the item's duration), then fade out and end.
	static Animator Laser(GameObject go) {
		// Two triples: Light 0.3 seconds into the empty-named state, then End 0.3 seconds into
		// Diss.
		return Build.Anim(go, "", 0.3f, "Light", "Diss", 0.3f, "End");
	}
}
