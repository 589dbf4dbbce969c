/*
 * Drives the scene's on-screen buttons. Each public trigger method flips a group of scene objects
 * on or off and swaps the matching button texture so the icon reflects the new state. It also
 * scales the environment for zoom while the AR camera is active, and pauses or resumes playback
 * through CoordinateReader. It switches between the AR camera and a second camera, restoring the
 * environment's visibility and parenting on each switch. Awake publishes the instance that other
 * scripts, such as the tracking handler, call; Start caches the environment's starting scale,
 * parent and child components before any switch can happen.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, and other components reach this object through it; if several exist, the last
	/// one to wake wins.
	/// </summary>
	public static UIController instance;
	[SerializeField]
	private GameObject allEnvironment;
	[SerializeField]
	private GameObject justEnvironment;
	/// <summary>
	/// Captured in Start and restored when returning to the AR camera, since the second-camera view
	/// detaches the environment to the scene root.
	/// </summary>
	private Transform allEnvParent;
	private Quaternion justEnvInitRotation;
	private Quaternion allEnvInitRotation;
	private Vector3 justEnvInitScale;
	private Vector3 allEnvInitScale;


	[SerializeField]
	private GameObject arCamera;
	[SerializeField]
	private GameObject secondCamera;
	[SerializeField]
	private PlaneAnimation secondPlaneAnim;
	[SerializeField]
	private RawImage cameraImage;
	[SerializeField]
	private Texture arCameraSprite;
	[SerializeField]
	private Texture secondCameraSprite;
	[SerializeField]
	private GameObject mania;
	[SerializeField]
	private RawImage maniaImage;
	[SerializeField]
	private Texture maniaOnSprite;
	[SerializeField]
	private Texture maniaOffSprite;
	[SerializeField]
	private GameObject korumaYuzey;
	[SerializeField]
	private RawImage korumaYuzeyImage;
	[SerializeField]
	private Texture korumaYuzeyOnSprite;
	[SerializeField]
	private Texture korumaYuzeyOffSprite;
	[SerializeField]
	private GameObject[] signals;
	[SerializeField]
	private RawImage signalsImage;
	[SerializeField]
	private Texture signalsOnSprite;
	[SerializeField]
	private Texture signalsOffSprite;
	[SerializeField]
	private PlaneAnimation planeAnim;
	[SerializeField]
	private RawImage playImage;
	[SerializeField]
	private Texture playSprite;
	[SerializeField]
	private Texture pauseSprite;

	[SerializeField]
	private float maxZoom;
	[SerializeField]
	private float minZoom;
	[SerializeField]
	private float zoomPerClick;

	/// <summary>
	/// The environment's x scale at Start. Zoom rescales uniformly from it, so a non-uniform
	/// starting scale becomes uniform after the first zoom step.
	/// </summary>
	private float initScale;
	private float currentZoom = 1f;
	private float initZoom;

	/// <summary>
	/// Cached with inactive children included, so the second-camera view can re-enable everything
	/// the tracking handler may have hidden when the target was lost.
	/// </summary>
	private Canvas[] canvasComponents;
	private Renderer[] rendererComponents;
	private Collider[] colliderComponents;

	public RectTransform garretiaLogo;
	void Awake()
    {
		instance = this;
    }
	private void Start() {
		initScale = allEnvironment.transform.localScale.x;
		allEnvParent = allEnvironment.transform.parent;
		allEnvInitRotation = allEnvironment.transform.rotation;
		allEnvInitScale = allEnvironment.transform.localScale;

		canvasComponents = allEnvironment.GetComponentsInChildren<Canvas>(true);
		rendererComponents = allEnvironment.GetComponentsInChildren<Renderer>(true);
		colliderComponents = allEnvironment.GetComponentsInChildren<Collider>(true);

		// Remembers the starting zoom of 1 so switching to the second camera can return the
		// environment to its Start scale.
		initZoom = currentZoom;
	}
	// Update is called once per frame
	void Update()
    {
        
    }

	public void triggerMania() {
		if (mania.activeSelf) {
			setManiaOff();
		} else {
			setManiaOn();
		}
	}
	private void setManiaOn() {
		mania.SetActive(true);
		maniaImage.texture = maniaOnSprite;
	}
	private void setManiaOff() {
		mania.SetActive(false);
		maniaImage.texture = maniaOffSprite;
	}

	public void triggerKorumaYuzey() {
		if (korumaYuzey.activeSelf) {
			setKorumaYuzeyOff();
		} else {
			setKorumaYuzeyOn();
		}
	}
	private void setKorumaYuzeyOn() {
		korumaYuzey.SetActive(true);
		korumaYuzeyImage.texture = korumaYuzeyOnSprite;
	}
	private void setKorumaYuzeyOff() {
		korumaYuzey.SetActive(false);
		korumaYuzeyImage.texture = korumaYuzeyOffSprite;
	}

	public void triggerSignals() {
		// The first signal's state stands for the whole group, so the array must hold at least one
		// element.
		if (signals[0].activeSelf) {
			setSignalsOff();
		} else {
			setSignalsOn();
		}
	}

	private void setSignalsOn() {
		for (int i = 0; i < signals.Length; i++) {
			signals[i].SetActive(true);
		}
		signalsImage.texture = signalsOnSprite;
	}
	private void setSignalsOff() {
		for (int i = 0; i < signals.Length; i++) {
			signals[i].SetActive(false);
		}
		signalsImage.texture = signalsOffSprite;
	}

	public void zoomIn() {
		// The bound is strict. With initScale 1, zoomPerClick 0.25 and maxZoom 2, steps go 1.25,
		// 1.5, 1.75 and then stop, because 1.75 + 0.25 is not below 2. Zoom is ignored while the
		// second camera is shown.
		if (currentZoom + zoomPerClick < maxZoom && arCamera.activeSelf) {
			currentZoom += zoomPerClick;
			allEnvironment.transform.localScale = Vector3.one * initScale * currentZoom;
		}
	}

	public void zoomOut() {
		// Mirrors zoomIn with a strict lower bound, so minZoom itself is never reached.
		if (currentZoom - zoomPerClick > minZoom && arCamera.activeSelf) {
			currentZoom -= zoomPerClick;
			allEnvironment.transform.localScale = Vector3.one * initScale * currentZoom;
		}
	}

	public void triggerPlayAnim() {
		// The button texture shows the action the next press will take: play while paused, pause
		// while playing.
		if (CoordinateReader.instance.isPlaying) {
			CoordinateReader.instance.pauseFinalPath();
			playImage.texture = playSprite;
		} else {
			CoordinateReader.instance.resumeFinalPath();
			playImage.texture = pauseSprite;
		}
	}

	public void triggerCamera() {
		if (secondCamera.activeSelf) {
			switchToArCamera();
		} else {
			switchToSecondCamera();
		}
	}

	private void switchToSecondCamera() {
		// Resets zoom so the second camera always sees the environment at its starting scale.
		currentZoom = initZoom;
		allEnvironment.transform.localScale = Vector3.one * initScale * currentZoom;
		ObjectRotateController.instance.rotateEnabled = false;
		arCamera.SetActive(false);
		// The tracking handler may have disabled these when the target was lost; they must be
		// visible for the second camera regardless of tracking.
		foreach (Renderer renderer in rendererComponents) {
			renderer.enabled = true;
		}
		foreach (Canvas canvas in canvasComponents) {
			canvas.enabled = true;
		}
		foreach (Collider collider in colliderComponents) {
			collider.enabled = true;
		}
		// Detached to the scene root so AR tracking no longer moves it while the second camera
		// views it.
		allEnvironment.transform.SetParent(null);
		secondCamera.SetActive(true);
		// Playback restarts from the beginning, so the button is set to its pause icon to match.
		CoordinateReader.instance.restartFinalPath();
		playImage.texture = pauseSprite;
		setManiaOn();
		setSignalsOff();
		// The camera button shows the camera the next press switches to.
		cameraImage.texture = arCameraSprite;
		logoDown();
	}
	private void switchToArCamera() {
		logoUp();
		ObjectRotateController.instance.rotateEnabled = true;
		secondCamera.SetActive(false);
		// Reattached before the AR camera turns on so tracking moves the environment again.
		allEnvironment.transform.SetParent(allEnvParent);
		arCamera.SetActive(true);
		setManiaOn();
		setSignalsOn();
		setKorumaYuzeyOn();
		cameraImage.texture = secondCameraSprite;
	}

	public void logoUp() {
		Vector2 pos = garretiaLogo.anchoredPosition;
		// Only the vertical anchored position changes and x is kept. The tracking handler calls
		// this when the target is lost.
		pos.y = 215f;
		garretiaLogo.anchoredPosition = pos;
	}

	public void logoDown() {
		Vector2 pos = garretiaLogo.anchoredPosition;
		// Lower position used while the environment is meant to be visible: in the second-camera
		// view or when the target is found.
		pos.y = 85f;
		garretiaLogo.anchoredPosition = pos;
	}

	public void openWebsite() {
		Application.OpenURL("https://www.mapstudio.example");
	}
}
