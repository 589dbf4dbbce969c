/*
 * Drives the example's Scene through the same text lines as the console program and checks its
 * objects, icon texture names, transforms, the plane's position and console output. xUnit makes a
 * new SceneTests for each test, so every test builds its own scene, and that scene's Awake calls
 * point the static instances at the new scripts.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Vuforia;
using Xunit;

// One scene a test, laid out by the start's own Scene; the tests run one after another, since the
// scripts keep static instances.
public class SceneTests
{
	private readonly Scene scene = new Scene();
	private Transform env => scene.environment.transform;

	private string[] Icons(params string[] images) => images.Select(image => scene.images[image].texture.name).ToArray();
	/// <summary>
	/// Duplicates are removed, so [true] means all on, [false] means all off, and two values mean a
	/// mix.
	/// </summary>
	private bool[] Enabled() => scene.target.GetComponentsInChildren<Renderer>(true).Concat<Behaviour>(scene.target.GetComponentsInChildren<Collider>(true))
		.Concat(scene.target.GetComponentsInChildren<Canvas>(true)).Select(c => c.enabled).Distinct().ToArray();

	[Fact]
	public void TogglesTurnTheirObjectsOffAndOnWithTheirIcons() {
		foreach (string button in new[] { "triggerMania", "triggerKorumaYuzey", "triggerSignals" }) scene.Run(button);
		Assert.False(scene.mania.activeSelf || scene.korumaYuzey.activeSelf || scene.signals.Any(s => s.activeSelf));
		Assert.Equal(new[] { "maniaOffSprite", "korumaYuzeyOffSprite", "signalsOffSprite" }, Icons("maniaImage", "korumaYuzeyImage", "signalsImage"));
		foreach (string button in new[] { "triggerMania", "triggerKorumaYuzey", "triggerSignals" }) scene.Run(button);
		Assert.True(scene.mania.activeSelf && scene.korumaYuzey.activeSelf && scene.signals.All(s => s.activeSelf));
		Assert.Equal(new[] { "maniaOnSprite", "korumaYuzeyOnSprite", "signalsOnSprite" }, Icons("maniaImage", "korumaYuzeyImage", "signalsImage"));
	}

	[Fact]
	public void ZoomStaysInsideItsBoundsAndOnlyInTheArView() {
		// The expected scales show that a step reaching maxZoom 1.5 or minZoom 0.5 is refused:
		// from 1, three zoomIns stop at 1.25 and four zoomOuts stop at 0.75.
		for (int i = 0; i < 3; i++) scene.Run("zoomIn");
		Assert.Equal(Vector3.one * 1.25f, env.localScale);
		for (int i = 0; i < 4; i++) scene.Run("zoomOut");
		Assert.Equal(Vector3.one * 0.75f, env.localScale);
		// Switching views sets the scale back to one, and zoomIn in that view leaves it unchanged.
		scene.Run("triggerCamera");
		scene.Run("zoomIn");
		Assert.Equal(Vector3.one, env.localScale);
	}

	[Fact]
	public void PlayButtonPausesAndResumesWithItsIcon() {
		scene.Run("triggerPlayAnim");
		Assert.False(CoordinateReader.instance.isPlaying);
		Assert.Equal(new[] { "playSprite" }, Icons("playImage"));
		scene.Run("triggerPlayAnim");
		Assert.True(CoordinateReader.instance.isPlaying);
		Assert.Equal(new[] { "pauseSprite" }, Icons("playImage"));
	}

	[Fact]
	public void PlaneFollowsTheShippedPathAndLoops() {
		Vector3[] path = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "finalPath.txt"))
			.Select(line => line.Split(',').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray())
			.Select(p => new Vector3(p[0], p[1], p[2])).ToArray();
		// Start already put the plane on path[0] with nextPoint 0, so the first frame shows
		// path[0] again, and the extra frame after the last point shows path[0] once more.
		foreach (Vector3 point in path.Append(path[0])) {
			scene.Run("");
			Assert.Equal(point, scene.plane.transform.localPosition);
		}
		// While paused, the frame leaves the plane on path[0]. Resuming, that frame's Update then
		// moves it to path[1]. The camera switch is expected to restart the path, so its frame
		// lands on path[0].
		scene.Run("triggerPlayAnim");
		scene.Run("");
		Assert.Equal(path[0], scene.plane.transform.localPosition);
		scene.Run("triggerPlayAnim");
		Assert.Equal(path[1], scene.plane.transform.localPosition);
		scene.Run("triggerCamera");
		Assert.Equal(path[0], scene.plane.transform.localPosition);
	}

	[Fact]
	public void CameraSwitchDetachesTheSceneAndReattachesIt() {
		// Before the switch the scene is zoomed, paused, mania is off and the target is lost. The
		// second view is expected to undo all of these while turning off rotation, the AR camera
		// and the signals.
		foreach (string line in new[] { "zoomIn", "triggerPlayAnim", "triggerMania", "lost", "triggerCamera" }) scene.Run(line);
		Assert.Null(env.parent);
		Assert.Equal(Vector3.one, env.localScale);
		Assert.True(env.gameObject.GetComponentsInChildren<Renderer>(true).All(r => r.enabled));
		Assert.True(env.gameObject.GetComponentsInChildren<Canvas>(true).All(c => c.enabled));
		Assert.True(env.gameObject.GetComponentsInChildren<Collider>(true).All(c => c.enabled));
		Assert.False(ObjectRotateController.instance.rotateEnabled || scene.arCamera.activeSelf || scene.signals[0].activeSelf);
		Assert.True(CoordinateReader.instance.isPlaying && scene.mania.activeSelf);
		Assert.Equal(new[] { "arCameraSprite", "pauseSprite", "maniaOnSprite", "signalsOffSprite" }, Icons("cameraImage", "playImage", "maniaImage", "signalsImage"));
		Assert.Equal(85f, scene.logo.anchoredPosition.y);

		// korumaYuzey, turned off in the second view, must come back on when the AR view returns.
		scene.Run("triggerKorumaYuzey");
		scene.Run("triggerCamera");
		Assert.Same(scene.target.transform, env.parent);
		Assert.True(ObjectRotateController.instance.rotateEnabled && scene.arCamera.activeSelf && scene.korumaYuzey.activeSelf && scene.signals[1].activeSelf);
		Assert.Equal(new[] { "secondCameraSprite", "korumaYuzeyOnSprite", "signalsOnSprite" }, Icons("cameraImage", "korumaYuzeyImage", "signalsImage"));
		Assert.Equal(215f, scene.logo.anchoredPosition.y);
	}

	[Fact]
	public void OpenWebsiteHandsItsAddressToTheEngine() {
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		scene.Run("openWebsite");
		Assert.StartsWith("OpenURL https://www.mapstudio.example", output.ToString());
	}

	[Fact]
	public void TrackingShowsAndHidesTheModelAndMovesTheLogo() {
		scene.Run("found");
		Assert.Equal(new[] { true }, Enabled());
		Assert.Equal(85f, scene.logo.anchoredPosition.y);
		scene.Run("lost");
		Assert.Equal(new[] { false }, Enabled());
		Assert.Equal(215f, scene.logo.anchoredPosition.y);

		GameObject bare = new GameObject("bare");
		bare.AddComponent<Renderer>();
		DefaultTrackableEventHandler handler = bare.AddComponent<DefaultTrackableEventHandler>();
		// The bare object is not in scene.objects, so Start is invoked by hand. Its
		// TrackableBehaviour is added only after that Start, and a later lost must leave the
		// renderer enabled.
		typeof(DefaultTrackableEventHandler).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(handler, null);
		bare.AddComponent<TrackableBehaviour>().SetTracked(false);
		Assert.True(bare.GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void DragTurnsTheEnvironmentOnlyInTheArView() {
		// With rotateSpeed left at 2, a drag of 10 turns the environment by 20 degrees about y.
		scene.Run("drag 10");
		float turned = env.rotation.eulerAngles.y;
		Assert.NotEqual(0f, turned);
		scene.Run("");
		scene.Run("triggerCamera");
		scene.Run("drag 10");
		Assert.Equal(turned, env.rotation.eulerAngles.y);
	}
}
