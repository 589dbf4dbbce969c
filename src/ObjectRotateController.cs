using UnityEngine;

public class ObjectRotateController : MonoBehaviour
{
	public static ObjectRotateController instance;
	public bool rotateEnabled = true;
	[SerializeField]
	private float rotateSpeed = 2f;

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		// The finger's horizontal drag turns the model about the vertical axis, in the AR view only.
		if (rotateEnabled && Input.GetMouseButton(0)) {
			transform.Rotate(0f, Input.GetAxis("Mouse X") * rotateSpeed, 0f);
		}
	}
}
