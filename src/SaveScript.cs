using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's saved state on "Savepoint", which lives through every scene load.
/// </summary>
public class SaveScript : MonoBehaviour {
	// 0 control (0 touch, 1 joystick), 1 joystick placement, 2 difficulty (1 swaps directions at
	// random), 3 adjustment level of the player's speed, 4 visualizer update speed, 5 graphics
	// (1 high with bloom, 0 low), 6 mercy, lowered at every round start and restart.
	private float[] settings = new float[7];
	private float[] defaults = { 0, 0, 0, 1, 5, 1, 0 };

	private string songTitle;
	private string songUri;
	private string songLength;
	private string songID;
	private bool started = true;
	private int amountOfSongs;
	private int songChoice = -1;
	private float startTime;
	private bool roundRunning;

	void Awake () {
		DontDestroyOnLoad (gameObject);
		// The keys that MenuVisualizer.prefsSave writes.
		for (int i = 0; i < settings.Length; i++) {
			settings [i] = PlayerPrefs.GetFloat (i + "settings", defaults [i]);
		}
	}

	void Update () {
		// A round runs from the start of its song until it ends; the length is in ms.
		if (roundRunning && Time.time - startTime >= float.Parse (songLength) / 1000) {
			songEnding (true);
		}
	}

	public float[] getSettings(){
		return settings;
	}
	public void ControllerOne(){
		settings [0] = 0;
	}
	public void ControllerTwo(){
		settings [0] = 1;
	}
	public void setJoyStickPlacement(int value){
		settings [1] = value;
	}
	public void setDifficulty(float value){
		settings [2] = value;
	}
	public void setAdjustementLevel(float value){
		settings [3] = value;
	}
	public void setGraphicSettings(float value){
		settings [5] = value;
	}
	public void setMercy(float value){
		settings [6] = value;
	}
	public void setSliderValue(){
		GameObject.Find ("Slider").GetComponent<Slider> ().value = settings [3];
	}

	public void UpdateValues(string title, string uri, string length, string id){
		songTitle = title;
		songUri = uri;
		songLength = length;
		songID = id;
		started = false;
	}
	public bool getStarted(){
		return started;
	}
	public string getSongUri(){
		return songUri;
	}
	public string getSongLength(){
		return songLength;
	}

	public void setAmountOfSongs(int amount){
		amountOfSongs = amount;
	}
	// Before any choice, the built-in song's row, which comes after the device's songs.
	public int getSongChoice(){
		return songChoice < 0 ? amountOfSongs : songChoice;
	}
	public void setSongChoice(int choice){
		songChoice = choice;
	}

	// A start in the round, where the player is, starts the round's clock for songEnding.
	public void setStartTime(float time){
		startTime = time;
		roundRunning = GameObject.FindWithTag ("Player") != null;
	}
	public float getStartingtime(){
		return startTime;
	}

	/// <summary>
	/// Saved by ProgressVisualiser.OnDestroy: 0 player object, 1 edge, 2 background.
	/// </summary>
	public int[] getChoices(){
		int[] choices = new int[3];
		for (int i = 0; i < choices.Length; i++) {
			choices [i] = PlayerPrefs.GetInt (i + "choice", 0);
		}
		return choices;
	}
	public GameObject getEdgeComponent(){
		return Resources.LoadAll<GameObject> ("Edges") [getChoices () [1]];
	}

	/// <summary>
	/// Ends the round: true when the song has played out, false when the player crashed. The game
	/// stops as in the pause menu and the round-end menu shows.
	/// </summary>
	public void songEnding(bool songPlayedOut){
		roundRunning = false;
		Time.timeScale = 0;
		AudioListener.pause = true;
		GameObject.Find ("EndMenu").GetComponent<Canvas> ().enabled = true;
		GameObject.Find ("EndText").GetComponent<Text> ().text = songPlayedOut ? "The song has ended" : "You crashed";
	}
}
