// Stand-in for the Unity editor's scene and prefab authoring: small helpers with which the host
// makes the objects, components and serialized values that the scene and prefab files would hold.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utilities.Animation;

static class Build {
	public static GameObject Go(string name, Transform parent = null, string tag = null, bool active = true) {
		GameObject go = new GameObject(name);
		return Place(go, parent, tag, active);
	}

	public static GameObject Ui(string name, Transform parent = null, string tag = null, bool active = true) {
		GameObject go = new GameObject(name, typeof(RectTransform));
		return Place(go, parent, tag, active);
	}

	// A panel or popup: it lies over the whole screen and takes the taps meant for what is drawn before it.
	public static GameObject Panel(string name, Transform parent = null, string tag = null, bool active = true) {
		GameObject go = Ui(name, parent, tag, active);
		go.AddComponent<Cover>();
		return go;
	}

	static GameObject Place(GameObject go, Transform parent, string tag, bool active) {
		if (tag != null) go.tag = tag;
		if (parent != null) go.transform.SetParent(parent, false);
		if (!active) go.SetActive(false);
		return go;
	}

	public static Text Label(string name, Transform parent, string text = "") {
		Text t = Ui(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Image Img(string name, Transform parent, bool active = true) {
		return Ui(name, parent, null, active).AddComponent<Image>();
	}

	public static GameObject Btn(string name, Transform parent, UnityAction onClick, bool active = true) {
		GameObject go = Ui(name, parent, null, active);
		go.AddComponent<Image>();
		go.AddComponent<Button>().onClick.AddListener(onClick);
		return go;
	}

	public static SpriteRenderer Sprite(GameObject go, string art) {
		SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
		sr.sprite = Art(art);
		return sr;
	}

	public static Sprite Art(string name) {
		return new Sprite { name = name };
	}

	public static CircleCollider2D Circle(GameObject go, float radius) {
		CircleCollider2D c = go.AddComponent<CircleCollider2D>();
		c.radius = radius;
		return c;
	}

	public static BoxCollider2D Box(GameObject go, float w, float h) {
		BoxCollider2D c = go.AddComponent<BoxCollider2D>();
		c.size = new Vector2(w, h);
		return c;
	}

	// Clip events: pairs of (state, delay, method) as the animation clips would call them.
	public static Animator Anim(GameObject go, params object[] events) {
		Animator a = go.AddComponent<Animator>();
		for (int i = 0; i < events.Length; i += 3) {
			StandIn.AddClipEvent(a, (string)events[i], System.Convert.ToSingle(events[i + 1]), (string)events[i + 2]);
		}
		return a;
	}

	public static GameObject Effect(string name, Transform parent, float dur) {
		GameObject go = Go(name, parent, null, false);
		go.AddComponent<ParticleSystem>().duration = dur;
		return go;
	}

	// The ghosts' sprite animations, named by ghost index as Player and GhostBuyCell play them.
	public static SpriteChunkList Ghosts() {
		List<SpriteChunk> chunks = new List<SpriteChunk>();
		for (int i = 0; i < GHOST_COUNT; i++) {
			SpriteChunk c = new SpriteChunk();
			Set(c, "animationName", i.ToString());
			Set(c, "delayTime", 0.2f);
			Set(c, "loop", true);
			Set(c, "animationList", new List<Sprite> { Art("ghost_" + i + "_1"), Art("ghost_" + i + "_2") });
			chunks.Add(c);
		}
		SpriteChunkList list = new SpriteChunkList();
		Set(list, "title", "ghost");
		Set(list, "spriteChunkDataList", chunks);
		return list;
	}

	const int GHOST_COUNT = 8;

	static void Set(object o, string field, object value) {
		o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
	}
}

// The full-screen background of a panel or popup, which catches the taps under it.
public class Cover : MonoBehaviour {
}
