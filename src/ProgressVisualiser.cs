/*
 * Shows a scrollable IMGUI list of resources for the current category, lets the player pick one
 * and previews the pick in the scene. OnGUI loads the category's prefabs and records a button
 * press in currentChoice and chosenObject. Update then spawns or replaces the preview at a fixed
 * screen point. The choices start from SaveScript and are written to PlayerPrefs when the
 * component is destroyed.
 */
using UnityEngine;
using System;

public class ProgressVisualiser : MonoBehaviour {
	public Font usedFont;

	private int currentChoiceId;
	private float widthScaling;
	private float heightScaling;
	private Vector2 scrollPosition;
	private GameObject chosenObject;
	private GameObject instantiated;
	private GameObject[] currentList;
	private GameObject[] backgrounds;
	private GameObject[] playerObjects;
	private GameObject[] edges;

	public float scWidth = 400;
	public float px = 50;
	private string currentCategory = "playerObjects";

	/// <summary>
	/// Holds one chosen index per category: 0 for player objects, 1 for edges and 2 for any other
	/// category.
	/// </summary>
	private int[] currentChoice = new int[3];
	void Start () {
		// Layout is scaled from an 800 × 600 reference, e.g. a 1600 × 1200 screen doubles every
		// rect.
		widthScaling = Screen.width/800f;
		heightScaling = Screen.height/600f;
		scrollPosition = Vector2.zero;
		currentChoice = GameObject.Find ("Savepoint").GetComponent<SaveScript> ().getChoices ();
	}
	public void changeCategory(string newCategory){
		currentCategory = newCategory;
	}
	void Update () {
		// Projects the reference point (200, 400) onto a plane 10 units ahead through 10 /
		// direction.z, then raises it by the camera's y to place the preview.
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(200*widthScaling, 400*heightScaling));
		Vector3 divided = ray.direction;
		float multi = 10 / divided.z;
		// Replacing the preview takes two frames. A new pick sets chosenObject to a prefab, which
		// differs from instantiated, so the old preview is destroyed. On a later frame
		// instantiated reads as null and the prefab is spawned. chosenObject then becomes the
		// instance, so the two match and nothing more happens.
		if (chosenObject != null && instantiated == null) {
			Vector3 distanceFromCenter = new Vector3 (divided.x * multi, divided.y * multi + Camera.main.gameObject.transform.position.y, 0);
			instantiated = Instantiate (chosenObject, distanceFromCenter, Quaternion.identity);
			chosenObject = instantiated;
		} else if (instantiated != null && instantiated != chosenObject) {
			Destroy (instantiated);
		}
	}
	public void OnGUI() {
		GUI.skin.font = usedFont;
		// A NullReferenceException, such as from a null category, is logged and drawing goes on.
		try{
			if (currentCategory.Equals ("playerObjects")) {
				currentChoiceId = 0;
				currentList = Resources.LoadAll<GameObject> ("playerObjects");
			} else if (currentCategory.Equals ("edges")) {
				currentChoiceId = 1;
				currentList = Resources.LoadAll<GameObject> ("Edges");
			} else {
				// Any other category only switches the choice index; currentList keeps whatever
				// was last loaded.
				currentChoiceId = 2;
			}
		}catch (NullReferenceException ex){
			Debug.Log (ex);
		}
		// The content height is (count + 1) × 50 scaled units, which covers the buttons placed
		// every 40 units starting at 60.
		scrollPosition = GUI.BeginScrollView(new Rect(350*widthScaling, 150*heightScaling, scWidth*widthScaling, 400*heightScaling),
			scrollPosition, new Rect(0, 0, widthScaling*scWidth, (currentList.Length + 1) * 50 * heightScaling));
		float initPosition = 20;
		for (int i = 0; i < currentList.Length; ++i) {
			initPosition+=40;
			// The stored choice for this category is tinted red and the others white.
			if (i == currentChoice [currentChoiceId]) {
				GUI.color = Color.red;
			} else {
				GUI.color = Color.white;
			}
			// Pressing an entry stores it as the category's choice and has Update preview it.
			if (GUI.Button (new Rect (px, initPosition * heightScaling, scWidth * widthScaling, 40 * heightScaling), currentList [i].name)) {
				currentChoice [currentChoiceId] = i;
				chosenObject = currentList [i];
			}
		}
		GUI.EndScrollView ();
	}
	/// <summary>
	/// Stores each choice under the keys "0choice", "1choice" and "2choice".
	/// </summary>
	public void OnDestroy()
	{
		for (int i = 0; i < currentChoice.Length; i++) {
			PlayerPrefs.SetInt (i + "choice", currentChoice [i]);
		}
	}
}
