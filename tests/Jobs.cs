/*
 * Drives each job through a Player built from a fresh temp folder: Run takes a typed command such
 * as click, drag, pinch, paint or wait and returns the text of what is shown, and each test checks
 * that text along with script statics, scene objects and written files. Open sets the swipe menu's
 * statics before the Player is built, and Menu then clicks the intro flag. The tests share static
 * fields across scripts and reset the ones they read first, so they must not run in parallel,
 * which the assembly attribute turns off.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job through the player's own scenes and typed input, as a user runs it.
public class Jobs
{
	// The intro, with the swipe menu to open on the item given.
	static Player Open(int item, RuntimePlatform platform = RuntimePlatform.Android, int width = 640, int height = 960)
	{
		(Script_SwipeMenu.currItem, Script_SwipeMenu.MenuPosX, Script_SwipeMenu.MenuNextX) = (item, 118, 118);
		// Each player gets its own temp folder, later read back as player.Folder with its
		// Persistent, Gallery and Data subfolders.
		return new Player(Directory.CreateTempSubdirectory("ARShowcase-test-").FullName, width, height, platform);
	}

	static Player Menu(int item, RuntimePlatform platform = RuntimePlatform.Android)
	{
		var player = Open(item, platform);
		// On the intro, 420,900 is the English flag, so every Menu test runs in ENG.
		player.Run("click 420 900");
		return player;
	}

	/// <summary>
	/// Camera.main is looked up on each access, so after a scene change this is the new scene's
	/// camera.
	/// </summary>
	static Transform Cam => Camera.main.transform;

	[Fact]
	public void Intro_flag_sets_the_language_and_opens_the_menu()
	{
		var shown = Open(1).Run("click 420 900");
		Assert.Equal("ENG", Script_Intro.myLang);
		Assert.Contains("level ARShowcase_Menu", shown);
		Assert.Contains(") Barcellona sofa", shown);
		Assert.Contains(") Leather and steel sofa, in three finishes.", shown);
	}

	[Fact]
	public void Swipe_goes_to_the_next_model_and_frames_it()
	{
		var player = Menu(4);
		player.Run("drag 400 900 200 900");
		var shown = player.Run("wait 1");
		Assert.Equal(5, Script_SwipeMenu.currItem);
		// The title box starts at x 118, the MenuPosX that Open sets.
		Assert.Contains("(118,840 404x120) Fiat 500", shown);
		Assert.Contains("(320,940 12x12) SelSpotIco", shown);
		Assert.True(GameObject.Find("Fiat500"));
		Assert.False(GameObject.Find("Cervello"));
		// The expected distance is 50 * 2 * 6 = 600.
		Assert.Equal(50 * 2 * 6, Controls.camDistance);
	}

	[Fact]
	public void Arrows_and_the_first_titles_wrap_around_the_eight_models()
	{
		var player = Menu(8);
		// The neighbour titles sit one box width either side: 118 - 404 = -286 for item 7 and 118
		// + 404 = 522 for item 1, so from item 8 the menu wraps round to the first model.
		var shown = player.Run("wait 0");
		Assert.Contains("(-286,840 404x120) Lamp", shown);
		Assert.Contains("(522,840 404x120) Barcellona sofa", shown);
		// 500,900 is the right arrow and 140,900 the left one, so the menu goes from 8 to 1 and
		// back to 8.
		player.Run("click 500 900");
		player.Run("wait 1");
		Assert.Equal(1, Script_SwipeMenu.currItem);
		player.Run("click 140 900");
		player.Run("wait 1");
		Assert.Equal(8, Script_SwipeMenu.currItem);
		Assert.True(GameObject.Find("Sandali"));
	}

	[Fact]
	public void AR_button_puts_the_model_on_the_marker_and_back_returns()
	{
		var player = Menu(3);
		// 60,900 is the AR button in the menu and the back button in the AR scene.
		Assert.Contains("level ARShowcase_Scene", player.Run("click 60 900"));
		Assert.Equal("FrameMarker13", GameObject.Find("Casa").transform.parent.name);
		var shown = player.Run("click 60 900");
		Assert.Contains("level ARShowcase_Menu", shown);
		Assert.Contains("(118,840 404x120) House", shown);
	}

	[Fact]
	public void One_finger_orbits_the_camera_and_it_keeps_turning()
	{
		var player = Menu(1);
		player.Run("wait 4");
		var yaw = Cam.eulerAngles.y;
		// Yaw must change while the finger moves and again in the second after it lifts, which
		// shows the turn carries on past the touch.
		player.Run("touch 320 400 360 400");
		var turned = Cam.eulerAngles.y;
		Assert.NotEqual(yaw, turned);
		player.Run("wait 1");
		Assert.NotEqual(turned, Cam.eulerAngles.y);
	}

	[Fact]
	public void Mouse_orbit_on_the_editor_keeps_the_pitch_within_its_limits()
	{
		var player = Menu(1, RuntimePlatform.WindowsEditor);
		player.Run("drag 320 500 320 150");
		// Dragging up stops the pitch at 0 and dragging down stops it at 85; the modulo treats 360
		// as 0.
		Assert.Equal(0, Math.Round(Cam.eulerAngles.x) % 360);
		player.Run("drag 320 150 320 800");
		Assert.Equal(85, Math.Round(Cam.eulerAngles.x));
	}

	[Fact]
	public void Pinch_and_double_tap_zoom_towards_the_fingers_and_back()
	{
		var player = Menu(1);
		player.Run("pinch 200 300 100 300");
		player.Run("wait 2");
		// The field of view eases, so it is checked after two seconds with a half-degree margin.
		Assert.Equal(15, Camera.main.fieldOfView, 0.5);
		// A zoom towards the fingers moves CamDummy off its start at (0, 30, 0).
		Assert.NotEqual(new Vector3(0, 30, 0), GameObject.Find("CamDummy").transform.position);
		player.Run("pinch 200 300 300 100");
		player.Run("wait 2");
		Assert.Equal(35, Camera.main.fieldOfView, 0.5);
		player.Run("double 320 400");
		player.Run("wait 2");
		Assert.Equal(15, Camera.main.fieldOfView, 0.5);
	}

	[Fact]
	public void Help_window_shows_the_text_in_the_language_it_is_switched_to()
	{
		var player = Menu(1);
		var shown = player.Run("click 580 900");
		// While the help window is open, the AR button is not listed.
		Assert.Contains("Window[window] (0,100 640x860) AR Showcase", shown);
		Assert.Contains(") Eight 3D models to browse", shown);
		Assert.DoesNotContain("ARIco", shown);
		// 470,790 switches the help text to Italian and 220,790 opens the marker PDF.
		Assert.Contains(") Scorri la barra in basso", player.Run("click 470 790"));
		Assert.Contains("url http://www.studio.example/_apps/ARShowcase_Marker.pdf", player.Run("click 220 790"));
		shown = player.Run("click 320 890");
		Assert.DoesNotContain("Window", shown);
		Assert.Contains("ARIco", shown);
	}

	[Fact]
	public void Escape_opens_the_quit_dialog_no_closes_it_and_ok_quits()
	{
		var player = Menu(1);
		// In the quit dialog, 400,520 is No and 200,520 is OK.
		Assert.Contains("Window[window] (70,400 500x180) Are You sure You want to Quit?", player.Run("key escape"));
		Assert.DoesNotContain("Window", player.Run("click 400 520"));
		Assert.Contains("Window", player.Run("key escape"));
		Assert.Contains("quit", player.Run("click 200 520"));
		Assert.True(Engine.quit);
	}

	/// <summary>
	/// A PNG has an 8-byte signature, then the IHDR length and type, so the big-endian width is at
	/// byte 16 and the height at byte 20.
	/// </summary>
	static int[] PngSize(byte[] png) => new[] { BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)) };

	[Fact]
	public void Photo_is_a_png_without_the_button_bar_in_the_app_folder_and_the_gallery()
	{
		var player = Menu(1);
		player.Run("click 60 900");
		player.Run("paint 10 20 30");
		// This paints the 640x120 button bar at y 840 in red 250, so that any 250 byte in the
		// photo would mean the bar was captured.
		player.Run("paint 250 0 0 0 840 640 120");
		Assert.Contains("sound photo", player.Run("click 320 900"));
		Assert.False(Script_ARScene.isCapturing);
		var photo = Assert.Single(Directory.GetFiles(Path.Combine(player.Folder, "Persistent", "ARShowcase")));
		var png = File.ReadAllBytes(photo);
		// The photo is 960 - 120 = 840 rows high, because the bar is left out.
		Assert.Equal(new[] { 640, 840 }, PngSize(png));
		var rows = new MemoryStream();
		// The pixel data starts at 41 (8 for the signature, 25 for IHDR and 8 for the IDAT length
		// and type); the 16 left at the end are the IDAT CRC and the 12-byte IEND chunk.
		new ZLibStream(new MemoryStream(png, 41, png.Length - 41 - 16), CompressionMode.Decompress).CopyTo(rows);
		// Each row is one filter byte plus 3 RGB bytes for each of the 640 pixels: 840 * 1921
		// bytes.
		Assert.Equal(840 * (1 + 3 * 640), rows.Length);
		Assert.DoesNotContain((byte)250, rows.ToArray());
		// The gallery gets a copy of the same bytes under the same file name.
		Assert.Equal(png, File.ReadAllBytes(Path.Combine(player.Folder, "Gallery", Path.GetFileName(photo))));
	}

	[Fact]
	public void Photo_off_the_phone_goes_to_the_data_folder_at_the_screen_size()
	{
		var player = Open(1, RuntimePlatform.WindowsEditor, 1280, 1920);
		// At 1280x1920 every coordinate doubles, so these are the flag, then the AR button, then
		// the photo button.
		player.Run("click 840 1800");
		player.Run("click 120 1800");
		player.Run("click 640 1800");
		// The bar doubles too, so the height is 1920 - 240 = 1680.
		Assert.Equal(new[] { 1280, 1680 }, PngSize(File.ReadAllBytes(Assert.Single(Directory.GetFiles(Path.Combine(player.Folder, "Data"))))));
		Assert.False(Directory.Exists(Path.Combine(player.Folder, "Gallery")));
	}

	[Fact]
	public void Double_tap_masks_the_marker_with_the_average_colour_around_it()
	{
		var player = Menu(1);
		player.Run("click 60 900");
		player.Run("paint 0 0 0");
		// This paints the left half 200,100,50 over a black frame before the double tap samples
		// around the marker.
		player.Run("paint 200 100 50 0 0 320 960");
		Assert.Contains("sound color", player.Run("double 320 400"));
		var mask = GameObject.Find("MarkerMask");
		Assert.Equal(new Vector3(0.14f, 0, 0.14f), mask.transform.localScale);
		// The emission colour is 200/255, 100/255 and 50/255 rounded to three places.
		Assert.Equal("RGBA(0.392, 0.196, 0.098, 0.000)", mask.renderer.material.values["_EmisColor"].ToString());
		player.Run("double 320 400");
		// A second double tap hides the mask by setting its scale to zero.
		Assert.Equal(Vector3.zero, mask.transform.localScale);
	}

	static string Value(string obj, string property) => GameObject.Find(obj).renderer.material.values[property].ToString();

	static Script_CameraControls Controls => Cam.GetComponent<Script_CameraControls>();

	[Fact]
	public void Sofa_finish_is_chosen_from_the_list_and_kept()
	{
		// The chosen finish is a static, so it is cleared to get the default Finish1.
		Menu_Barcellona.myTexture = null;
		var player = Menu(1);
		Assert.Equal("Finish1", Value("Seat", "_MainTex"));
		// 320,805 is each model's own button; while its list is open, the camera controls are off.
		player.Run("click 320 805");
		Assert.False(Controls.enabled);
		Assert.Contains("(120,780 400x50) Finishes", player.Run("click 320 740"));
		Assert.True(Controls.enabled);
		player.Run("click 60 900");
		// The finish chosen from the list carries over into the AR scene.
		Assert.Equal("Finish2", Value("Seat", "_MainTex"));
	}

	[Fact]
	public void Pistol_explodes_closes_and_keeps_its_state_in_the_other_scene()
	{
		Menu_Beretta92.isExploded = false;
		var player = Menu(2);
		// While the animation plays, the round button is not shown.
		Assert.DoesNotContain("RoundButton", player.Run("click 320 805"));
		Assert.Contains(") Close exploded view", player.Run("wait 2"));
		Assert.Contains(") Close exploded view", player.Run("click 60 900"));
		player.Run("click 320 805");
		// Just after the close click, the clip time is between 1.8 and 2 seconds.
		Assert.InRange(GameObject.Find("Beretta92").GetComponent<Animation>()["Take 001"].time, 1.8f, 2);
		Assert.Contains(") Open exploded view", player.Run("wait 2"));
	}

	[Fact]
	public void House_steps_through_its_visibility()
	{
		Menu_Casa.visibilityStep = 0;
		var player = Menu(3);
		Transform roof = GameObject.Find("Roof").transform, floor = GameObject.Find("FirstFloor").transform;
		Assert.Contains(") Hide the first floor", player.Run("click 320 805"));
		// Step one hides only the roof, step two hides the first floor as well, and step three
		// shows both again.
		Assert.Equal((Vector3.zero, new Vector3(1, 1, 1)), (roof.localScale, floor.localScale));
		player.Run("click 320 805");
		Assert.Equal((Vector3.zero, Vector3.zero), (roof.localScale, floor.localScale));
		player.Run("click 320 805");
		Assert.Equal((new Vector3(1, 1, 1), new Vector3(1, 1, 1)), (roof.localScale, floor.localScale));
	}

	[Fact]
	public void Brain_captions_show_the_near_points_and_hide_again()
	{
		Menu_Cervello.isLabels = false;
		var player = Menu(4);
		var shown = player.Run("click 320 805");
		var lines = GameObject.FindGameObjectsWithTag("Labels").Select(l => l.GetComponent<LineRenderer>()).ToArray();
		Assert.False(GameObject.Find("Head"));
		Assert.Equal("Brain2", Value("Brain", "_MainTex"));
		Assert.InRange(lines.Count(l => l.enabled), 1, 3);
		// There is one Dida label for each enabled line; Split gives one more piece than the
		// number of matches.
		Assert.Equal(lines.Count(l => l.enabled), shown.Split("Label[Dida]").Length - 1);
		player.Run("click 320 805");
		Assert.True(GameObject.Find("Head"));
		Assert.DoesNotContain(lines, l => l.enabled);
	}

	[Fact]
	public void Car_doors_open_and_close()
	{
		Menu_Fiat500.isOpened = false;
		var player = Menu(5);
		Assert.DoesNotContain("RoundButton", player.Run("click 320 805"));
		player.Run("wait 2");
		Assert.DoesNotContain("RoundButton", player.Run("click 320 805"));
		Assert.Contains(") Open car doors", player.Run("wait 2"));
	}

	[Fact]
	public void Gear_panel_turns_and_the_plane_and_pitch_limit_come_back_when_it_goes()
	{
		Menu_Ingranaggio.isOpened = false;
		var player = Menu(6);
		Assert.False(GameObject.Find("RotationPlane").renderer.enabled);
		Assert.Equal(20, Script_CameraControls.yMin);
		player.Run("click 320 805");
		player.Run("wait 4");
		var open = Quaternion.Euler(120, 0, 0) * new Vector3(0, 0, 1);
		// The test compares rotated forward vectors within a tolerance, not the quaternions
		// themselves, because q and -q are the same turn.
		Assert.True((GameObject.Find("Panel").transform.localRotation * new Vector3(0, 0, 1) - open).sqrMagnitude < 0.001f);
		// Moving on to the next model brings back the plane and the pitch limit of 0.
		player.Run("click 500 900");
		player.Run("wait 1");
		Assert.True(GameObject.Find("RotationPlane").renderer.enabled);
		Assert.Equal(0, Script_CameraControls.yMin);
	}

	[Fact]
	public void Lamp_colour_is_chosen_from_the_list()
	{
		Menu_Lampada.myColor = new Color(0.36f, 0.36f, 0.36f);
		var player = Menu(7);
		player.Run("click 320 805");
		player.Run("click 320 800");
		// The list entry at 320,800 gives the lamp 0.43, 0.1, 0.1.
		Assert.Equal("RGBA(0.430, 0.100, 0.100, 1.000)", Value("Lamp", "_BaseColor"));
	}

	[Fact]
	public void Sandals_start_on_the_first_model_and_keep_the_one_chosen()
	{
		Menu_Sandali.myTexture = null;
		var player = Menu(8);
		Assert.Equal("Model1", Value("Shoes", "_MainTex"));
		player.Run("click 320 805");
		player.Run("click 320 740");
		player.Run("click 60 900");
		Assert.Equal("Model2", Value("Shoes", "_MainTex"));
	}

	[Fact]
	public void Data_file_holds_every_tag_the_scripts_read_in_both_languages()
	{
		Menu(1);
		var menu = Cam.GetComponent<Script_SwipeMenu>();
		foreach (var lang in new[] { "ITA", "ENG" })
			foreach (var tag in new[] { "Title.", "Descr.", "Help." }.Concat(Enumerable.Range(1, 8).SelectMany(i => new[] { $"Item_{i}.Title.", $"Item_{i}." })))
				Assert.NotEmpty(menu.readXMLTag(tag + lang));
		var names = new[] { "Barcellona", "Beretta92", "Casa", "Cervello", "Fiat500", "Ingranaggio", "Lampada", "Sandali" };
		// Item_1 to Item_8 must name the models in menu order.
		Assert.Equal(names, Enumerable.Range(1, 8).Select(i => menu.readXMLTag($"Item_{i}.Name")));
	}
}
