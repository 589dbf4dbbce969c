// The engine's part for the scripts in src/: lays out in code the scene they expect, fills their
// serialized fields as Unity's serializer would, and sends Awake, Start and one Update a frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// Objects are made in a fixed order, and Send walks them in that order: imageTarget, its
/// allEnvironment subtree, the cameras, then the UI canvas.
/// </summary>
public class Scene
{
	/// <summary>
	/// NonPublic lets private serialized fields and private Awake, Start and Update methods be
	/// found.
	/// </summary>
	private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	/// <summary>
	/// Every object made through Make; objects built elsewhere never get messages.
	/// </summary>
	public readonly List<GameObject> objects = new List<GameObject>();
	public readonly Dictionary<string, RawImage> images = new Dictionary<string, RawImage>();
	public readonly GameObject target, environment, mania, korumaYuzey, plane, arCamera;
	public readonly GameObject[] signals;
	public readonly UIController ui;
	public readonly RectTransform logo;

	public Scene() {
		target = Make("imageTarget", null);
		target.AddComponent<TrackableBehaviour>();
		target.AddComponent<DefaultTrackableEventHandler>();
		environment = Make("allEnvironment", target);
		environment.AddComponent<ObjectRotateController>();
		GameObject justEnvironment = Make("justEnvironment", environment);
		justEnvironment.AddComponent<Collider>();
		justEnvironment.AddComponent<Canvas>();
		mania = Make("mania", environment);
		korumaYuzey = Make("korumaYuzey", environment);
		signals = new[] { Make("signal1", environment), Make("signal2", environment) };
		plane = Make("plane", environment);
		// Gives one Renderer to each of the six children made so far: justEnvironment, mania,
		// korumaYuzey, both signals and plane.
		foreach (Transform child in environment.transform.children) child.gameObject.AddComponent<Renderer>();
		PlaneAnimation planeAnim = plane.AddComponent<PlaneAnimation>();
		string path = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "finalPath.txt"));
		// Filled before Awake and Start, as the serializer would; CoordinateReader parses it in
		// Start.
		Set(plane.AddComponent<CoordinateReader>(), "finalPathFile", new TextAsset { name = "finalPath", text = path });
		arCamera = Make("arCamera", null);
		Make("secondCamera", null).SetActive(false);

		GameObject canvas = Make("UI", null);
		ui = canvas.AddComponent<UIController>();
		// Texture fields get a texture named after the field, so an icon's name shows which one it
		// holds. GameObject fields take the made object of the same name, and First throws if
		// there is none.
		foreach (FieldInfo field in typeof(UIController).GetFields(Members | BindingFlags.DeclaredOnly)) {
			if (field.FieldType == typeof(Texture)) field.SetValue(ui, new Texture { name = field.Name });
			if (field.FieldType == typeof(RawImage)) field.SetValue(ui, images[field.Name] = Make(field.Name, canvas).AddComponent<RawImage>());
			if (field.FieldType == typeof(GameObject)) field.SetValue(ui, objects.First(o => o.name == field.Name));
		}
		// A field name that UIController lacks makes GetField return null and SetValue throw.
		Set(ui, "signals", signals);
		Set(ui, "planeAnim", planeAnim);
		Set(ui, "secondPlaneAnim", planeAnim);
		Set(ui, "maxZoom", 1.5f);
		Set(ui, "minZoom", 0.5f);
		Set(ui, "zoomPerClick", 0.25f);
		ui.garretiaLogo = logo = Make("garretiaLogo", canvas).AddComponent<RectTransform>();
		logo.anchoredPosition.y = 215f;
		// Starting icons: the second-camera icon, the three layers on, and pause because the path
		// starts playing.
		foreach (var (image, texture) in new[] { ("cameraImage", "secondCameraSprite"), ("maniaImage", "maniaOnSprite"),
				("korumaYuzeyImage", "korumaYuzeyOnSprite"), ("signalsImage", "signalsOnSprite"), ("playImage", "pauseSprite") })
			images[image].texture = (Texture)typeof(UIController).GetField(texture, Members).GetValue(ui);
		// Every Awake runs before any Start, so statics set in Awake exist in Start.
		Send("Awake");
		Send("Start");
	}

	private GameObject Make(string name, GameObject parent) {
		GameObject made = new GameObject(name);
		made.transform.SetParent(parent?.transform);
		objects.Add(made);
		return made;
	}

	private static void Set(object script, string field, object value) => script.GetType().GetField(field, Members).SetValue(script, value);

	/// <summary>
	/// Copying the list first means components added during a message are not called in that pass.
	/// </summary>
	public void Send(string message) {
		foreach (Component component in objects.SelectMany(o => o.components).ToList())
			component.GetType().GetMethod(message, Members)?.Invoke(component, null);
	}

	/// <summary>One frame: the line's input, then Update on every component.</summary>
	public string Run(string line) {
		// For "drag 1.5" Input.drag becomes 1.5; "drag 1,5" fails the invariant parse, matches no
		// button and is reported as unknown.
		string[] words = line.Split(' ');
		string said = "";
		if (line == "found" || line == "lost") target.GetComponent<TrackableBehaviour>().SetTracked(line == "found");
		else if (words[0] == "drag" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float dx)) Input.drag = dx;
		else if (typeof(UIController).GetMethod(line, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly) is MethodInfo button) button.Invoke(ui, null);
		else if (line != "") said = "unknown command: " + line + "\n";
		// Update runs after the input, so a button or drag acts in the same frame; resetting drag
		// makes one line one frame of dragging.
		Send("Update");
		Input.drag = null;
		return said + State();
	}

	public string State() {
		Transform env = environment.transform;
		// True only if every Renderer under the environment, inactive ones included, is enabled.
		bool shown = env.gameObject.GetComponentsInChildren<Renderer>(true).All(r => r.enabled);
		// Invariant formatting keeps '.' as the decimal mark; signals reports signal1 only.
		return FormattableString.Invariant($"camera {(arCamera.activeSelf ? "AR" : "second")} ({Icon("cameraImage")}) | mania {OnOff(mania.activeSelf)} ({Icon("maniaImage")}) | korumaYuzey {OnOff(korumaYuzey.activeSelf)} ({Icon("korumaYuzeyImage")}) | signals {OnOff(signals[0].activeSelf)} ({Icon("signalsImage")}) | environment scale {env.localScale} parent {env.parent?.gameObject.name ?? "none"} rotation {env.rotation.eulerAngles} renderers {OnOff(shown)} colliders {OnOff(env.gameObject.GetComponentsInChildren<Collider>(true).All(c => c.enabled))} | logo y {logo.anchoredPosition.y} | path {(CoordinateReader.instance.isPlaying ? "playing" : "paused")} ({Icon("playImage")}) | plane {plane.transform.localPosition}");
	}

	private string Icon(string image) => images[image].texture.name;
	private static string OnOff(bool on) => on ? "on" : "off";
}
