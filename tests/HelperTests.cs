/*
 * Checks the game's shared helpers through the running game: popups and the progress circle, text
 * formatting and dice, image loading, result messages, the prefab cache, the joystick, ghost
 * animation, the background and the normal popup's types. Each test boots a fresh game with
 * Play.Boot and drives it with taps and waits. Each test ends with Play.NoErrors, so any exception
 * the engine logs fails it. Short waits come before checks that a closed popup is gone or before
 * opening the next one.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class HelperTests {
	/// <summary>
	/// Counts only direct children with that name, so a duplicate progress circle under the canvas
	/// would count as 2.
	/// </summary>
	static int Count(Transform parent, string name) {
		int n = 0;
		for (int i = 0; i < parent.childCount; i++) if (parent.GetChild(i).name == name) n++;
		return n;
	}

	// gamePopUp's three forms, gamePopUpStack (its button runs the caller's action) and the progress circle open and close.
	[Fact]
	public void PopupHelpersOpenOnePopupAndCloseIt() {
		Play.Boot();
		Transform canvas = Play.Stage.m_canvas.transform;
		Play.App.gamePopUp(canvas, "Saved");
		Play.Wait(0.1f);
		Assert.Contains("PopupMessage: Saved", Play.Screen);
		Play.Tap("OK");
		Assert.Null(canvas.Find("POPUP"));
		// An empty message with POP_ERR still shows the text Error.
		Play.App.gamePopUp(canvas, "", NormalPopup.POP_ERR);
		Play.Wait(0.1f);
		Assert.Contains("PopupMessage: Error", Play.Screen);
		// While a POPUP is open, the argument-less gamePopUp returns null instead of opening a
		// second one.
		Assert.Null(Play.App.gamePopUp(canvas));
		Play.Tap("OK");
		// Tapping OK closed the error popup, so a new one opens here and the next call is refused
		// again.
		NormalPopup p = Play.App.gamePopUp(canvas);
		Assert.NotNull(p);
		Assert.Null(Play.App.gamePopUp(canvas));
		p.delete();
		Play.Wait(0.1f);
		Assert.Null(canvas.Find("POPUP"));
		Play.App.gamePopUpStack(canvas, "Stacked", StackPopup.POP_OK);
		int ran = 0;
		// setPopType is called again on the stack popup to swap in a callback that counts its
		// runs.
		canvas.Find("StackPopup(Clone)").gameObject.GetComponentInChildren<StackPopup>().setPopType("Stacked", StackPopup.POP_OK, () => ran++);
		Play.Wait(0.1f);
		Assert.Contains("PopupMessage: Stacked", Play.Screen);
		Play.Tap("OK");
		Assert.Equal(1, ran);
		// The callback has already run, yet the stack popup stays until somewhat later before it
		// is gone.
		Assert.NotNull(canvas.Find("StackPopup(Clone)"));
		Play.Wait(0.3f);
		Assert.Null(canvas.Find("StackPopup(Clone)"));
		Play.App.gameProgressCircle(canvas);
		// A second call must not add another circle.
		Play.App.gameProgressCircle(canvas);
		Assert.Equal(1, Count(canvas, "PROGRESS_CIRCLE"));
		Play.App.gameProgressCircleClose();
		Play.Wait(0.1f);
		Assert.Null(canvas.Find("PROGRESS_CIRCLE"));
		Play.NoErrors();
	}

	// Time and number texts, dice ranges, loadImage, OpCode messages and ObjectLoadCache.
	[Fact]
	public void HelpersFormatRollLoadAndCache() {
		Play.Boot();
		AppData app = Play.App;
		// 3725 s is 3600 + 120 + 5, so 1 h, 2 min and 5 s; the Divide form gives the same fields
		// without separators.
		Assert.Equal("1:02:05", app.getHHMMSS(3725));
		Assert.Equal("010205", app.getHHMMSSDivide(3725));
		Assert.Equal("1,234,567", app.GetThousandCommaText(1234567));
		Assert.Equal("0", app.GetThousandCommaText(0));
		HashSet<int> dice = new HashSet<int>(), left = new HashSet<int>();
		// Over 500 rolls, rollDice(2, 3) must reach all seven values from 0 to 6, and
		// leftRandom(3) must stay within 0 to 6.
		for (int i = 0; i < 500; i++) {
			dice.Add(app.rollDice(2, 3));
			left.Add(app.leftRandom(3));
		}
		Assert.Equal(7, dice.Count);
		Assert.Contains(0, dice);
		Assert.Contains(6, dice);
		Assert.All(left, v => Assert.InRange(v, 0, 6));
		string file = Path.Combine(Play.Dir, "image.png");
		// A three-byte file is enough for loadImage to return a texture; only a missing path
		// throws.
		File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
		Texture2D tex = AppData.loadImage(new Vector2(4, 4), file);
		Assert.Equal(FilterMode.Trilinear, tex.filterMode);
		Assert.Throws<FileNotFoundException>(() => AppData.loadImage(new Vector2(4, 4), file + ".missing"));
		Assert.Equal("SUCCESS", OpCode.getResultMessage(OpCode.SUCCESS));
		Assert.Equal("ERROR_LOGIN", OpCode.getResultMessage(OpCode.JOB_LOGIN));
		// An unknown code yields an empty string rather than an exception.
		Assert.Equal("", OpCode.getResultMessage(999));
		// Get must return the very prefab Resources.Load gives from the loaded folder, and a name
		// that was never loaded throws KeyNotFoundException.
		ObjectLoadCache.Load("Prefabs");
		Assert.Same(Resources.Load<GameObject>("Prefabs/StackPopup"), ObjectLoadCache.Get("StackPopup"));
		GameObject go = ObjectLoadCache.InstantiateObj("Progress_Circle", "Spinner", 1, 2, 0);
		Assert.Same(go, GameObject.Find("Spinner"));
		Assert.Equal(new Vector3(1, 2, 0), go.transform.position);
		Assert.Throws<KeyNotFoundException>(() => ObjectLoadCache.Get("Nothing"));
		Play.NoErrors();
	}

	// A joystick built by a caller gives clamped directions in play, resets on release, ignores input outside play.
	[Fact]
	public void JoysticGivesClampedDirectionsInPlayOnly() {
		Play.Boot();
		GameObject go = new GameObject("Joystick", typeof(RectTransform));
		go.AddComponent<Image>();
		((RectTransform)go.transform).sizeDelta = new Vector2(200, 200);
		go.transform.position = new Vector3(100, 100, 0);
		GameObject knob = new GameObject("Knob", typeof(RectTransform));
		knob.transform.SetParent(go.transform, false);
		knob.AddComponent<Image>();
		Joystic stick = go.AddComponent<Joystic>();
		StandIn.Frame();
		// Before the game starts, the state is not 1, and the same press leaves the value at 0.
		stick.OnPointerDown(new PointerEventData { position = new Vector2(150, 100) });
		stick.OnDrag(new PointerEventData { position = new Vector2(150, 100) });
		Assert.Equal(0f, stick.GetHorizontalValue());
		Play.StartGame();
		Assert.Equal(1, Play.App.GetState());
		stick.OnPointerDown(new PointerEventData { position = new Vector2(150, 100) });
		// Offset (50, 0) divided by 100 gives 0.5.
		Assert.Equal(0.5f, stick.GetHorizontalValue(), 3);
		Assert.Equal(0f, stick.GetVerticalValue(), 3);
		// Offset (300, 400) has length 500, five times the half size, so the direction is scaled
		// back to length 1: 0.6 and 0.8.
		stick.OnDrag(new PointerEventData { position = new Vector2(400, 500) });
		Assert.Equal(0.6f, stick.GetHorizontalValue(), 3);
		Assert.Equal(0.8f, stick.GetVerticalValue(), 3);
		stick.OnPointerUp(new PointerEventData());
		Assert.Equal(0f, stick.GetHorizontalValue());
		Assert.Equal(0f, stick.GetVerticalValue());
		Assert.Equal(Vector2.zero, ((RectTransform)knob.transform).anchoredPosition);
		Play.NoErrors();
	}

	/// <summary>
	/// Samples the sprite name ten times, 0.1 s apart; comparing the result with both frame names
	/// requires both frames to appear and no others.
	/// </summary>
	static HashSet<string> Frames(System.Func<Sprite> sprite) {
		HashSet<string> names = new HashSet<string>();
		for (int i = 0; i < 10; i++) {
			names.Add(sprite().name);
			Play.Wait(0.1f);
		}
		return names;
	}

	// The chosen ghost's frames cycle on its shop cell and on the player.
	[Fact]
	public void ChosenGhostAnimatesOnItsShopCellAndThePlayer() {
		Play.Boot();
		Play.Tap("TutorialClose");
		((GhostCell)Play.App.m_buyItemArr[3]).m_buy = 4;
		Play.Tap("Shop");
		Play.Tap("Select", 4);
		Image cell = ((GhostBuyCell)Play.Stage.m_shopPanel.GetComponent<ShopPanel>().m_ghostArr[3]).m_ghostAni.GetComponent<Image>();
		HashSet<string> ghost = new HashSet<string> { "ghost_3_1", "ghost_3_2" };
		Assert.Equal(ghost, Frames(() => cell.sprite));
		Play.Tap("ShopClose");
		Play.StartGame();
		SpriteRenderer player = Play.Stage.GetPlayer().m_playerAni.GetComponent<SpriteRenderer>();
		Assert.Equal(ghost, Frames(() => player.sprite));
		Play.NoErrors();
	}

	// The background shows one of the three images and rotates; border lines take the grid scale.
	[Fact]
	public void BackgroundRotatesARandomImageAndBorderLinesTakeTheGridScale() {
		Play.Boot();
		// The background's sprite must be one of three names, and a change in the rotation's z
		// after 0.5 s shows it turning.
		Rolling rolling = (Rolling)Object.FindObjectOfType(typeof(Rolling));
		Assert.Contains(rolling.m_rotateImg.GetComponent<SpriteRenderer>().sprite.name, new[] { "bg_ingame_01", "bg_ingame_02", "bg_ingame_03" });
		Quaternion before = rolling.m_rotateImg.localRotation;
		Play.Wait(0.5f);
		Assert.NotEqual(before.z, rolling.m_rotateImg.localRotation.z);
		float scale = Play.App.GetScale();
		Assert.True(scale > 0);
		foreach (Object o in Object.FindObjectsOfType(typeof(BgLine))) {
			Transform t = ((BgLine)o).transform;
			// Lines named 1 and 3 carry the grid scale on y, the other two on x.
			Assert.Equal(scale, t.name == "1" || t.name == "3" ? t.localScale.y : t.localScale.x);
		}
		Assert.Equal(4, Object.FindObjectsOfType(typeof(BgLine)).Length);
		Play.NoErrors();
	}

	/// <summary>
	/// The wait gives a popup closed by the previous tap time to go, because the argument-less
	/// gamePopUp returns null while one is still open.
	/// </summary>
	static NormalPopup Open(string txt, int type, NormalPopup.CallDelegate call) {
		Play.Wait(0.1f);
		NormalPopup p = Play.App.gamePopUp(Play.Stage.m_canvas.transform);
		p.setPopType(txt, type, call);
		return p;
	}

	// Rule: popup types (the creation one and the rating request too) pick their buttons and language; goClick runs the callback and closes, goClose only closes.
	[Fact]
	public void NormalPopupTypesPickButtonsAndLanguageAndClicksRunTheCallback() {
		// A Korean boot gives the Korean ad title; the second boot switches back to English for
		// the rest of the test.
		Play.Boot(null, SystemLanguage.Korean);
		Assert.Equal("광고시청", Open("", NormalPopup.POP_2, null).m_title.text);
		Play.Tap("No");
		Play.Boot();
		int ran = 0;
		// Each of these types shows Yes and No but not OK; No closes the popup without running the
		// callback, so ran stays 0.
		foreach (int type in new[] { NormalPopup.POP_2, NormalPopup.POP_0, NormalPopup.POP_3, NormalPopup.POP_7, NormalPopup.POP_16 }) {
			NormalPopup p = Open("50", type, () => ran++);
			Assert.True(p.m_yes.activeSelf && p.m_no.activeSelf && !p.m_ok.activeSelf, "type " + type);
			Play.Tap("No");
			Assert.Null(Play.Stage.m_canvas.transform.Find("POPUP"));
		}
		Assert.Equal(0, ran);
		Assert.Equal("Ad SEE", Open("", NormalPopup.POP_2, () => ran++).m_title.text);
		Play.Tap("Yes");
		Assert.Equal(1, ran);
		Assert.Null(Play.Stage.m_canvas.transform.Find("POPUP"));
		// A POP_3 popup is retyped; both types show only OK, POP_ERR replaces the message with
		// Error, and OK runs the callback, taking ran from 1 to 3.
		foreach (int type in new[] { NormalPopup.POP_ERR, NormalPopup.POP_OK }) {
			NormalPopup p = Open("", NormalPopup.POP_3, null);
			p.setPopType("Done", type, () => ran++);
			Assert.True(p.m_ok.activeSelf && !p.m_no.activeSelf, "type " + type);
			Assert.Equal(type == NormalPopup.POP_OK ? "Done" : "Error", p.m_message.text);
			Play.Tap("OK");
		}
		Assert.Equal(3, ran);
		// The creation type shows Create and No in place of Yes, and Create runs the callback.
		NormalPopup c = Open("Name it", NormalPopup.POP_YES_NO_CREATION, () => ran++);
		Assert.True(c.m_creation.activeSelf && c.m_no.activeSelf && !c.m_yes.activeSelf);
		Assert.Equal("Name it", c.m_message.text);
		Play.Tap("Create");
		Assert.Equal(4, ran);
		Assert.Equal("Please support us with a star rating.", Open("", NormalPopup.POP_17, null).m_message.text);
		Play.Tap("No");
		Play.NoErrors();
	}
}
