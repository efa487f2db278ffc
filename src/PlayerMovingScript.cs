/*
 * Moves the player object within the visible play area. Start gives it a random spin, works out
 * the screen edges from the camera and reads the stored control mode. FixedUpdate then moves the
 * object by touch drag in mode 0, or in mode 1 sets its velocity from a hardware or on-screen
 * joystick. In every case it then clamps the position to the edges.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class PlayerMovingScript : MonoBehaviour {
	public float shiftingTime;
	public float rotateSpeed = 10;
	public float speed = 4;
	public float offset;
	public float controlMethod;

	private Rigidbody ownBody;
	private Vector3 lastPosition;
	private float thisTime;
	private float[] settings;
	private float lastXposition;
	private Ray thisray;
	private bool touchBool;
	private float leftEdge;
	private float rightEdge;
	private float heightLimit;

	void Awake(){
		// Only one touch is reported, so the drag code never has to handle two fingers at once.
		Input.multiTouchEnabled = false;
	}
	void Start () {
		GameObject.Find ("Loading").GetComponent<Text>().enabled = false;
		ownBody = gameObject.GetComponent<Rigidbody> ();
		ownBody.angularVelocity = Random.insideUnitSphere * rotateSpeed;
		float horzExtent, halfFOV, theta0, distance;
		halfFOV = Camera.main.fieldOfView / 2;
		theta0 = 90 - halfFOV;
		Vector3 tempo = Camera.main.transform.position;
		distance = Mathf.Abs (tempo.z - transform.position.z);
		// This is distance × tan(halfFOV), half the visible extent at the player's depth; 10 units
		// away with a 60° field of view it is about 5.77. The same value sets the side edges and
		// the top limit.
		horzExtent = distance * Mathf.Sin (halfFOV * Mathf.Deg2Rad) / Mathf.Sin (theta0 * Mathf.Deg2Rad);

		leftEdge = tempo.x - horzExtent;
		rightEdge = tempo.x + horzExtent;
		heightLimit = Camera.main.transform.position.y + horzExtent;
		settings= GameObject.Find ("Savepoint").GetComponent<SaveScript>().getSettings();
		setControlMethod (settings[0]);
	}

	/// <summary>
	/// The on-screen joystick object is kept only in mode 1 with no hardware controller connected;
	/// otherwise it is destroyed.
	/// </summary>
	public void setControlMethod(float newControlMethod){
		controlMethod = newControlMethod;
		if (controlMethod != 1 || Input.GetJoystickNames().Length > 0) {
			Destroy(GameObject.Find ("Joystick"));
		}
		else{
			Vector2 temp = GameObject.Find ("Joystick").GetComponent<RectTransform> ().anchoredPosition;
			GameObject.Find ("Joystick").GetComponent<RectTransform> ().anchoredPosition = temp;
		}
	}

	void FixedUpdate () {
		// Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
		shiftingTime = Time.deltaTime;
		if (controlMethod == 0) {
			foreach (Touch touch in Input.touches) {
				switch (touch.phase) {
				case TouchPhase.Began:
					// Stores the ray through the touch point when a touch begins; Moved measures
					// against it.
					thisray = Camera.main.ScreenPointToRay (Input.mousePosition);
					Vector3 divided = thisray.direction;
					float multi = 10 / divided.z;
					touchBool = true;
					break;
				case TouchPhase.Moved:
					if (touchBool) {
						divided = thisray.direction;
						Ray newRay = Camera.main.ScreenPointToRay (Input.mousePosition);
						Vector3 newDivided = newRay.direction;
						// Scaling the ray directions by 10 / z projects both rays onto a plane 10
						// units ahead of the camera, so their difference is the drag distance in
						// world units. Storing newRay makes the next step move only by the new
						// offset.
						multi = 10 / divided.z;
						Vector3 toMove = new Vector3 ((newDivided.x - divided.x) * multi, (newDivided.y - divided.y) * multi, 0);
						transform.position = new Vector3 (toMove.x + transform.position.x, toMove.y + transform.position.y, 0);
						thisray = newRay;
					} else {
						thisray = Camera.main.ScreenPointToRay (Input.mousePosition);
						divided = thisray.direction;
						multi = 10 / divided.z;
						touchBool = true;
					}
					break;
				case TouchPhase.Ended:
					touchBool = false;
					break;
				}
			}
		} else if(controlMethod == 1) {
			if (Input.GetJoystickNames().Length > 0) {
				// The axes are scaled by rotateSpeed and settings[3] and applied as velocity;
				// converting to Vector2 drops z.
				Vector2 ControllerDir = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0) * rotateSpeed * settings[3];
				gameObject.GetComponent<Rigidbody>().velocity = ControllerDir;
			}
			else{
				Vector2 moveDir = new Vector2(CrossPlatformInputManager.GetAxis("Horizontal"), CrossPlatformInputManager.GetAxis("Vertical")) * rotateSpeed * settings[3];
				gameObject.GetComponent<Rigidbody>().velocity = moveDir;
			}
		}
		// Runs after either mode. x may go up to offset beyond each edge, y stays between 0 and
		// heightLimit, and z is forced to 0.
		transform.position = new Vector3(Mathf.Clamp(transform.position.x, leftEdge - offset, rightEdge + offset), Mathf.Clamp(transform.position.y, 0, heightLimit), 0);
	}
}
