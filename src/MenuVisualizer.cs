/*
 * Runs the main menu scene. It builds two rows of bars that pulse with the audio spectrum, and it
 * handles the menu buttons that switch canvases, change graphics and control settings, save
 * settings and start the game. Start hides the secondary canvases, spawns both bar rows from the
 * prefab, sorts them into allCubes and applies the stored graphics and control settings.
 * FixedUpdate then resizes and recolours every bar each physics step. Settings are read from and
 * written to the SaveScript on the object named Savepoint, and are copied to PlayerPrefs on save
 * or quit.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class MenuVisualizer : MonoBehaviour {
	public GameObject prefab;
	public GameObject[] cubes;
	public float numberOfObjects = 20;
	public int size;
	public float offSet;
	public float speed = 10;
	public int update;
	public Material mat;
	public float r;
	public float g;
	public float b;

	public Canvas menu;
	public Canvas settings;
	public Canvas progress;
	public Canvas quit;
	public Canvas credits;
	public GameObject controllerButton;
	public GameObject[] buttons;
	public Sprite[] controlSprites;
	/// <summary>
	/// Row 0 holds the bottom bars and row 1 the top bars, each indexed by bar number. Start fills
	/// it and FixedUpdate reads it every step, so FixedUpdate relies on Start having run first.
	/// </summary>
	private GameObject[,] allCubes;
	/// <summary>
	/// Tracks which mode the changeControls toggle is in; true is the joystick mode with the extra
	/// buttons shown.
	/// </summary>
	private bool controllerJoystick;
	/// <summary>
	/// World y of the top row. Start uses it to place that row, and FixedUpdate hangs the top bars
	/// down from it.
	/// </summary>
	private float topCubePosition;
	private float leftEdge;
	private float rightEdge;

	/// <summary>
	/// Shows an ad through Unity Ads only when one is ready; otherwise it only logs, and the caller
	/// carries on either way.
	/// </summary>
	public void ShowAd()
	{
		if (Advertisement.IsReady())
		{
			Advertisement.Show();
		}
		else
		{
			Debug.Log("ad not rdy");
		}
	}
	/// <summary>
	/// Turns on the bloom effect on this object, stores graphics level 1, and colours the On label
	/// red and the Off label black to mark the choice. LowSettings is the mirror image.
	/// </summary>
	public void HighSettings(){
		GameObject.Find ("Savepoint").GetComponent<SaveScript>().setGraphicSettings(1);
		gameObject.GetComponent<UnityStandardAssets.ImageEffects.BloomAndFlares> ().enabled = true;
		GameObject.Find("OnText").GetComponent<Text>().color = Color.red;
		GameObject.Find("OffText").GetComponent<Text>().color = Color.black;
	}

	public void LowSettings(){
		gameObject.GetComponent<UnityStandardAssets.ImageEffects.BloomAndFlares> ().enabled = false;
		GameObject.Find ("Savepoint").GetComponent<SaveScript>().setGraphicSettings(0);
		GameObject.Find("OnText").GetComponent<Text>().color = Color.black;
		GameObject.Find("OffText").GetComponent<Text>().color = Color.red;
	}

	/// <summary>
	/// Maps a bar height to a rainbow colour by treating it as a wavelength from 380 up. Height 0
	/// gives 380, so r = -(380-440)/60 = 1 and b = 1 (violet). Half of maxHeight gives 580, which
	/// falls in the 580–645 band with r = 1 and g = -(580-645)/65 = 1 (yellow). Heights at or above
	/// maxHeight reach 780 or more and stay pure red.
	/// </summary>
	private Color LengthToRGB(float height, float maxHeight){
		float r = 0, g = 0, b = 0;
		float WaveLength = height / maxHeight * 400f + 380; //380nm is ultraviolet, 780nm is infrared
		if (WaveLength < 440) {
			r = -(WaveLength - 440) / (440 - 380);
			g = 0;
			b = 1;
		}
		else if (WaveLength < 490) {
			r = 0;
			g = (WaveLength - 440) / (490 - 440);
			b = 1;
		}
		else if (WaveLength < 510) {
			r = 0;
			g = 1;
			b = -(WaveLength - 510) / (510 - 490);
		}
		else if (WaveLength < 580) {
			r = (WaveLength - 510) / (580 - 510);
			g = 1;
			b = 0;
		}
		else if (WaveLength < 645) {
			r = 1;
			g = -(WaveLength - 645) / (645 - 580);
			b = 0;
		}
		else if (WaveLength < 780) {
			r = 1;
			g = 0;
			b = 0;
		}
		else {
			r = 1;
			g = 0;
			b = 0;
		}
		return new Color(r, g, b);
	}
		
	/// <summary>
	/// Starts a level. It restores normal time in case a pause left it at 0, shows the Loading
	/// text, lowers the stored mercy value (settings[6]) by one, sometimes shows an ad, then loads
	/// scene index 1.
	/// </summary>
	public void NextLevel(){
		Time.timeScale = 1;
		GameObject.Find ("Loading").GetComponent<Text>().enabled = true;
		float[] settings = GameObject.Find ("Savepoint").GetComponent<SaveScript>().getSettings();
		GameObject.Find ("Savepoint").GetComponent<SaveScript>().setMercy(settings[6]-1);
		settings = GameObject.Find ("Savepoint").GetComponent<SaveScript>().getSettings();
		// Random.Range with ints excludes the upper bound, so this picks from 0–7 and matches 1
		// with probability 1/8.
		if (UnityEngine.Random.Range(0, 8) == 1) {
			ShowAd ();
		}
		SceneManager.LoadScene(1);
	}

	/// <summary>
	/// Each panel switch disables the FileBrowser on the main canvas along with the canvas itself,
	/// so it stops running while another panel is open.
	/// </summary>
	public void SettingsMenu(){
		menu.GetComponent<FileBrowser>().enabled = false;
		menu.enabled = false;
		settings.enabled = true;
	}

	public void progressMenu(){
		menu.GetComponent<FileBrowser>().enabled = false;
		menu.enabled = false;
		progress.enabled = true;
		progress.GetComponent<ProgressVisualiser> ().enabled = true;
	}

	/// <summary>
	/// Restores the main canvas and its FileBrowser and hides the other panels except the quit
	/// dialog, which dontQuit handles.
	/// </summary>
	public void BackToMenu(){
		menu.enabled = true;
		menu.GetComponent<FileBrowser>().enabled = true;
		settings.enabled = false;
		progress.GetComponent<ProgressVisualiser> ().enabled = false;
		progress.enabled = false;
		credits.enabled = false;
	}

	public void CreditsMenu(){
		menu.GetComponent<FileBrowser>().enabled = false;
		menu.enabled = false;
		credits.enabled = true;
	}

	/// <summary>
	/// Copies each stored setting into PlayerPrefs under its index followed by "settings", e.g.
	/// "0settings", "1settings", then writes them to disk. QuitGame does the same before quitting.
	/// </summary>
	public void prefsSave ()
	{
		float[] settings = GameObject.Find ("Savepoint").GetComponent<SaveScript>().getSettings();
		for (int i = 0; i < settings.Length; i++){
			PlayerPrefs.SetFloat(i+"settings", settings[i]);
		}
		PlayerPrefs.Save();
	}

	public void QuitGame(){
		float[] settings = GameObject.Find ("Savepoint").GetComponent<SaveScript>().getSettings();
			for (int i = 0; i < settings.Length; i++)
		{
			PlayerPrefs.SetFloat(i+"settings", settings[i]);
		}
		PlayerPrefs.Save();
		Application.Quit ();
	}

	/// <summary>
	/// Flips between the two control modes. Leaving joystick mode shows sprite 1, calls
	/// ControllerOne and hides the extra buttons; entering it shows sprite 0, calls ControllerTwo
	/// and shows them. In both cases SaveScript's slider value is set again afterwards.
	/// </summary>
	public void changeControls(){
		if (controllerJoystick) {
			controllerJoystick = false; 
			controllerButton.GetComponent<Image>().sprite = controlSprites[1];
			GameObject.Find("Savepoint").GetComponent<SaveScript>().ControllerOne();
			foreach (var item in buttons) {
				item.SetActive (false);
			}
		} else {
			controllerJoystick = true; 
			controllerButton.GetComponent<Image>().sprite = controlSprites[0];
			GameObject.Find("Savepoint").GetComponent<SaveScript>().ControllerTwo();
			foreach (var item in buttons) {
				item.SetActive (true);
			}
		}
		GameObject.Find("Savepoint").GetComponent<SaveScript>().setSliderValue();
	}

	/// <summary>
	/// These UI callbacks pass the new value straight to SaveScript; nothing is kept here.
	/// </summary>
	public void onSliderChange(float value){
		GameObject.Find("Savepoint").GetComponent<SaveScript>().setAdjustementLevel(value);
	}

	public void DifficultyChange(float value){
		GameObject.Find("Savepoint").GetComponent<SaveScript>().setDifficulty(value);
	}

	public void changeJoystickPosition(int value){
		GameObject.Find("Savepoint").GetComponent<SaveScript>().setJoyStickPlacement(value);
	}

	void Start () {
		GameObject.Find ("Loading").GetComponent<Text>().enabled = false;
		Screen.fullScreen = true;
		settings.enabled = false;
		progress.GetComponent<ProgressVisualiser> ().enabled = false;
		progress.enabled = false;
		quit.enabled = false;
		credits.enabled = false;
		// Bloom on the main camera starts off and is turned on only when settings[5] is 1.
		GameObject.Find ("Main Camera").GetComponent<UnityStandardAssets.ImageEffects.BloomAndFlares>().enabled = false;
		if (GameObject.Find ("Savepoint").GetComponent<SaveScript> ().getSettings () [5] == 1) {
			GameObject.Find ("Main Camera").GetComponent<UnityStandardAssets.ImageEffects.BloomAndFlares> ().enabled = true;
		}
		// sin(halfFOV)/sin(90-halfFOV) is tan(halfFOV), so this gives the visible half-height at
		// the bars' distance. With a 60° field of view and z = -10, height = 10 × tan 30° ≈ 5.77,
		// which sets where the top row sits.
		float halfFOV = Camera.main.fieldOfView / 2;
		float theta0 = 90 - halfFOV;
		float distance = Mathf.Abs (transform.position.z);
		float height = distance * Mathf.Sin (halfFOV * Mathf.Deg2Rad) / Mathf.Sin (theta0 * Mathf.Deg2Rad);
		float width = 2 * height + 2 * offSet;
		numberOfObjects = (int)numberOfObjects;	//Whole bars only: the loops, allCubes and the names below all use this count
		for(int i = 0; i < numberOfObjects; i++){
			mat.color = new Color(r, g, b);
			// Bars sit one unit apart starting at x = -9, so 20 bars span x = -9 to 10.
			Vector3 newEntryPos = new Vector3 (-9 + i, 0, 0);
			GameObject newEntry = Instantiate (prefab, newEntryPos, Quaternion.identity);
			newEntry.tag = "cube";
			// Names follow "number/count/row". FixedUpdate reads the third part to decide whether
			// a bar grows up from 0 (row "0") or down from the top (row "1").
			newEntry.name = (i + 1) + "/" + numberOfObjects + "/0";
		}
		for (int i = 0; i < numberOfObjects; i++) {
			topCubePosition = transform.position.y + height;
			Vector3 newEntryPos = new Vector3 (-9 + i, topCubePosition, 0);
			GameObject newEntry = Instantiate (prefab, newEntryPos, Quaternion.identity);
			newEntry.tag = "cube";
			newEntry.name = (i - 10 + 1) + "/" + numberOfObjects + "/1";
		}
		// The first numberOfObjects tagged objects go to row 0 and the rest to row 1. With 20
		// bars, indices 0–19 fill row 0 and 20–39 fill row 1.
		allCubes = new GameObject[2, (int)numberOfObjects];
		cubes = GameObject.FindGameObjectsWithTag("cube");
		for (int i = 0; i < (numberOfObjects * 2); i++) {
			if (i >= numberOfObjects) {
				allCubes [1, (i - (int)numberOfObjects)] = cubes [i]; 
			} else {
				allCubes [0, i] = cubes [i];
			}
		}
		SaveScript localSave = GameObject.Find ("Savepoint").GetComponent<SaveScript>();
			if (localSave.getSettings()[5].Equals(1f)){
				HighSettings();
			}
			else {
				LowSettings();
			}
		localSave.setSliderValue ();
		// When the stored control mode is 1, changeControls runs while controllerJoystick is still
		// false. It therefore takes the joystick branch: sprite 0, ControllerTwo and buttons
		// shown. In any other mode the buttons are just hidden.
		if (localSave.getSettings () [0].Equals (1f)) {
			changeControls ();
			controllerJoystick = true;
		} else {
			foreach (var item in buttons) {
				item.SetActive (false);
			}
			controllerJoystick = false;
		}
	}
	/// <summary>
	/// Each physics step samples 1024 spectrum bins from channel 0 and uses bin i for both bars in
	/// column i, so only the lowest numberOfObjects bins are shown.
	/// </summary>
	void FixedUpdate () {
		float[] spectrum = AudioListener.GetSpectrumData(1024, 0, FFTWindow.BlackmanHarris);
		for(int i = 0; i < numberOfObjects; i++){
			for(int j=0; j < 2; ++j){
				Vector3 prevScale = allCubes [j, i].transform.localScale;
				// Eases the height toward bin value × size at rate fixedDeltaTime × update per
				// step, so a larger update makes the bars react faster.
				prevScale.y = Mathf.Lerp (prevScale.y, spectrum [i] * size, Time.fixedDeltaTime * update);
				// Bars scale about their centre. Bottom bars are therefore lifted by half their
				// height to keep their base at y = 0, and top bars are lowered by half to keep
				// their top at topCubePosition.
				if (allCubes[j, i].name.Split("/".ToCharArray())[2] == "0") {
					allCubes [j, i].transform.position = new Vector3 (allCubes [j, i].transform.position.x, prevScale.y / 2, 0);
				} else {
					allCubes [j, i].transform.position = new Vector3 (allCubes [j, i].transform.position.x, topCubePosition - prevScale.y / 2, 0);
				}
				allCubes [j, i].transform.localScale = prevScale;
				Renderer renderer = allCubes [j, i].GetComponent<Renderer> ();
				// size / 5 is integer division, e.g. size 50 gives a maximum of 10, so a bar 10
				// units tall maps to 780 and shows red. Reading renderer.material gives each bar
				// its own material instance.
				renderer.material.color = LengthToRGB (allCubes [j, i].transform.localScale.y, size / 5);
			}
		}
		// Escape only shows the quit dialog; dontQuit hides it again.
		if (Input.GetKeyDown (KeyCode.Escape))
			quit.enabled = true;
	}
	public void dontQuit(){
		quit.enabled = false;
	}
	public void openpsilURL(){
		Application.OpenURL("https://partner.example/en/");
	}
	public void MusicURL(){
		Application.OpenURL("http://www.youtube.com/watch?v=UQ4-X-YOi9s/");
	}
	public void CreatorURL(){
		Application.OpenURL("http://composer.example/");
	}
}
