/*
 * Builds every scene and model prefab in code. Register stores one builder per scene in
 * Engine.Scenes and one per model in Engine.Prefabs, and the engine runs a builder each time a
 * level loads or a prefab is instantiated. Each builder creates game objects, adds components and
 * sets the scripts' public fields in place of inspector values. Textures come from a name-keyed
 * cache that lasts as long as the process, while the skin and click sound are single shared
 * objects. Materials are made per build and handed both to a renderer and to the script that
 * changes it. Builders need the Engine state the Player constructor sets up, since each new
 * GameObject adds itself to Engine.objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The three scenes and the eight model prefabs, built in code with blank named art.
public static class Scenes
{
	/// <summary>
	/// One skin and one click clip are shared by every script, so the same objects appear wherever
	/// they are wired.
	/// </summary>
	static readonly GUISkin Skin = new GUISkin { name = "ARShowcaseSkin" };
	static readonly AudioClip Click = new AudioClip { name = "click" };

	/// <summary>
	/// Static, so one texture per name lasts for the whole process, across scene loads and prefab
	/// builds.
	/// </summary>
	static readonly Dictionary<string, Texture2D> Art = new Dictionary<string, Texture2D>();

	// A blank texture, one asset a name, shared by every scene and prefab as the engine's assets are.
	static Texture2D Tex(string name) => Art.TryGetValue(name, out var t) ? t : Art[name] = new Texture2D(1, 1, TextureFormat.RGB24, false) { name = name };

	static T Add<T>(GameObject g, Action<T> wire) where T : Component, new()
	{
		// AddComponent runs Awake before wire sets the fields, so only Start and later calls,
		// which the engine makes in a following frame, see them.
		var c = g.AddComponent<T>();
		wire(c);
		return c;
	}

	static GameObject Child(string name, GameObject parent, Vector3 position = default)
	{
		var g = new GameObject(name);
		// A null parent leaves a root object; localPosition is set after parenting, so the
		// position given is relative to the parent.
		g.transform.parent = parent?.transform;
		g.transform.localPosition = position;
		return g;
	}

	// An object with a renderer of its own material, or of the shared one given.
	static GameObject Shown(string name, GameObject parent, Material material = null)
	{
		var g = Child(name, parent);
		// A null material gets a new one named after the object; passing one shares it with the
		// script that changes it, so its SetTexture or SetColor values show in the scene dump's
		// renderer text.
		g.AddComponent<Renderer>().material = material ?? new Material { name = name };
		return g;
	}

	// The help window and the quit dialog, on the object given, as every scene but the intro has.
	static void HelpAndQuit(GameObject g, bool help = true)
	{
		// The AudioSource comes first so that the scripts' audio property, which looks it up,
		// finds one; the intro passes help false and gets only the quit dialog.
		g.AddComponent<AudioSource>();
		if (help)
			Add<Script_Help>(g, s => { s.customSkin = Skin; s.clickSound = Click; s.helpIcon = Tex("helpIcon"); s.flagITA = Tex("flagITA"); s.flagENG = Tex("flagENG"); });
		Add<Script_QuitAndroid>(g, s => { s.customSkin = Skin; s.clickSound = Click; });
	}

	// A model's root: the collider that frames it, and the sound its menu plays.
	static GameObject Root(string name, float radius)
	{
		var g = new GameObject(name);
		// The centre sits half a radius up: radius 60 gives centre (0, 30, 0).
		Add<SphereCollider>(g, c => { c.radius = radius; c.center = new Vector3(0, radius / 2, 0); });
		g.AddComponent<AudioSource>();
		return g;
	}

	static GameObject Animated(string name, float radius, string clip, float length)
	{
		var g = Root(name, radius);
		// The clip starts stopped at time 0 and runs for length seconds once played.
		g.AddComponent<Animation>().AddClip(clip, length);
		return g;
	}

	public static void Register()
	{
		// Each builder runs after Engine.Load has cleared the objects, creating a fresh scene each
		// time.
		Engine.Scenes["ARShowcase_Intro"] = () =>
		{
			var g = new GameObject("Intro");
			Add<Script_Intro>(g, s => { s.customSkin = Skin; s.clickSound = Click; s.background = Tex("background"); s.splash = Tex("splash"); s.flagITA = Tex("flagITA"); s.flagENG = Tex("flagENG"); });
			HelpAndQuit(g, false);
		};
		Engine.Scenes["ARShowcase_Menu"] = () =>
		{
			var dummy = new GameObject("CamDummy");
			// The MainCamera tag is what Camera.main searches for.
			var cam = new GameObject("Main Camera") { tag = "MainCamera" };
			cam.transform.rotation = Quaternion.Euler(20, 0, 0);
			cam.AddComponent<Camera>();
			cam.AddComponent<AudioSource>();
			// camDummy is a separate root object handed to the camera script.
			Add<Script_CameraControls>(cam, s => s.camDummy = dummy);
			var background = new GameObject("Background").AddComponent<GUITexture>();
			// NumberOfItems is 8, the count of prefabs registered below.
			Add<Script_SwipeMenu>(cam, s => { s.customSkin = Skin; s.clickSound = Click; s.NumberOfItems = 8; s.ARIco = Tex("ARIco"); s.SpotIco = Tex("SpotIco"); s.SelSpotIco = Tex("SelSpotIco"); s.background = background; });
			Shown("RotationPlane", null);
			HelpAndQuit(new GameObject("UI"));
		};
		Engine.Scenes["ARShowcase_Scene"] = () =>
		{
			var cam = new GameObject("ARCamera") { tag = "MainCamera" };
			cam.transform.position = new Vector3(0, 200, -200);
			cam.transform.rotation = Quaternion.Euler(45, 0, 0);
			cam.AddComponent<Camera>();
			// The mask is a rendered child of the FrameMarker13 root and is handed to the AR
			// script.
			var mask = Shown("MarkerMask", new GameObject("FrameMarker13"));
			var ar = new GameObject("AR");
			HelpAndQuit(ar);
			Add<Script_ARScene>(ar, s => { s.customSkin = Skin; s.clickSound = Click; s.PhotoSound = new AudioClip { name = "photo" }; s.colorSound = new AudioClip { name = "color" }; s.Background = Tex("Background"); s.PhotoIco = Tex("PhotoIco"); s.BackIco = Tex("BackIco"); s.MarkerMask = mask; });
		};

		// Prefab builders return a new root on each call; Object.Instantiate calls one by the name
		// of the object given, and Resources.Load gives a named object for each key here.
		Engine.Prefabs["Barcellona"] = () =>
		{
			var g = Root("Barcellona", 60);
			// Shared by the Seat renderer and the menu's chairMaterial, so the finishes the menu
			// sets show on Seat.
			var leather = new Material { name = "Leather" };
			var seat = Shown("Seat", g, leather);
			Shown("Frame", g);
			Add<Menu_Barcellona>(g, s => { s.customSkin = Skin; s.clickSound = Click; s.controlObject = seat; s.chairMaterial = leather; s.myTex01 = Tex("Finish1"); s.myTex02 = Tex("Finish2"); s.myTex03 = Tex("Finish3"); });
			return g;
		};
		Engine.Prefabs["Beretta92"] = () =>
		{
			var g = Animated("Beretta92", 15, "Take 001", 2);
			var body = Shown("Body", g);
			Add<Menu_Beretta92>(g, s => { s.customSkin = Skin; s.clickSound = Click; s.controlObject = body; });
			return g;
		};
		Engine.Prefabs["Casa"] = () =>
		{
			var g = Root("Casa", 100);
			var walls = Shown("Walls", g);
			var floor = Shown("FirstFloor", g);
			var roof = Shown("Roof", g);
			Add<Menu_Casa>(g, s => { s.customSkin = Skin; s.clickSound = Click; s.controlObject = walls; s.roofObj = roof; s.floorObj = floor; });
			return g;
		};
		Engine.Prefabs["Cervello"] = () =>
		{
			var g = Root("Cervello", 40);
			var tissue = new Material { name = "Brain" };
			var brain = Shown("Brain", g, tissue);
			var head = Shown("Head", g);
			var lobe = Shown("LeftLobe", g);
			// Name, x and z of each point: each gets a Labels-tagged object with a LineRenderer
			// and a child at (x, 20, z) relative to it, so Lobo frontale sits at (40, 20, 0).
			var points = new[] { ("Lobo frontale", 40f, 0f), ("Lobo occipitale", -40f, 0f), ("Lobo temporale", 0f, -40f), ("Cervelletto", 0f, 40f) };
			foreach (var (point, x, z) in points)
			{
				var label = Child("Label " + point, g);
				label.tag = "Labels";
				label.AddComponent<LineRenderer>();
				Child(point, label, new Vector3(x, 20, z));
			}
			Add<Menu_Cervello>(g, s => { s.customSkin = Skin; s.clickSound = Click; s.controlObject = brain; s.headObj = head; s.loboSXObj = lobe; s.brainMaterial = tissue; s.myTex01 = Tex("Brain1"); s.myTex02 = Tex("Brain2"); });
			return g;
		};
		Engine.Prefabs["Fiat500"] = () =>
		{
			var g = Animated("Fiat500", 50, "Portiera", 1.5f);
			// Scale 2 on the root applies to all its children in world space and shows in the
			// scene dump.
			g.transform.localScale = new Vector3(2, 2, 2);
			var body = Shown("Body", g);
			Add<Menu_Fiat500>(g, s => { s.customSkin = Skin; s.clickSound = Click; s.controlObject = body; });
			return g;
		};
		Engine.Prefabs["Ingranaggio"] = () =>
		{
			var g = Root("Ingranaggio", 30);
			Shown("Gears", g);
			var panel = Shown("Panel", g);
			Add<Menu_Ingranaggio>(g, s => { s.customSkin = Skin; s.clickSound = Click; s.controlObject = panel; });
			return g;
		};
		Engine.Prefabs["Lampada"] = () =>
		{
			var g = Root("Lampada", 25);
			var paint = new Material { name = "LampPaint" };
			var lamp = Shown("Lamp", g, paint);
			Add<Menu_Lampada>(g, s => { s.customSkin = Skin; s.clickSound = Click; s.controlObject = lamp; s.lampMaterial = paint; });
			return g;
		};
		Engine.Prefabs["Sandali"] = () =>
		{
			var g = Root("Sandali", 12);
			var leather = new Material { name = "SandalLeather" };
			var shoes = Shown("Shoes", g, leather);
			Add<Menu_Sandali>(g, s => { s.customSkin = Skin; s.clickSound = Click; s.controlObject = shoes; s.shoeMaterial = leather; s.myTex01 = Tex("Model1"); s.myTex02 = Tex("Model2"); s.myTex03 = Tex("Model3"); });
			return g;
		};
	}
}
