/*
 * Pauses and resumes gameplay. pauseGame shows the pause canvas and freezes time and audio, and
 * calling it again resumes through a short countdown. Restart and return-to-menu first undo the
 * freeze, then hand off to GameEndingScript.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PauseScript : MonoBehaviour {
	public GameEndingScript gameEndingScript;
	public Canvas pauseMenu;
	public Text countdown;
	public Button pause;

	void Start () {
		pauseMenu.enabled = false;
		countdown.enabled = false;
	}
	/// <summary>
	/// Acts as a toggle: if the pause canvas is already showing, the call resumes instead.
	/// </summary>
	public void pauseGame(){
		if (pauseMenu.isActiveAndEnabled) {
			continueGame ();
		} else {
			pauseMenu.enabled = true;
			AudioListener.pause = true;
			Time.timeScale = 0;
		}
	}
	public void continueGame(){
		// The pause button stays disabled until the countdown ends, so no new pause can start
		// while the game is still frozen.
		pause.enabled = false;
		pauseMenu.enabled = false;
		StartCoroutine(WaitBeforeContinue());
	}
	/// <summary>
	/// Time and audio are restored before leaving, since timeScale and AudioListener.pause are
	/// global and would otherwise stay frozen in the next scene.
	/// </summary>
	public void restart(){
		GameObject.Find ("Loading1").GetComponent<Text> ().enabled = true;
		Time.timeScale = 1;
		AudioListener.pause = false;
		gameEndingScript.restartSong ();
	}
	public void toMainMenu(){
		GameObject.Find ("Loading1").GetComponent<Text> ().enabled = true;
		Time.timeScale = 1;
		AudioListener.pause = false;
		gameEndingScript.toMainMenu();
	}
	/// <summary>
	/// Counts down 3, 2, 1 at 0.5 s each, 1.5 s in all. It waits in real time because timeScale is
	/// 0 here, so scaled waits would never finish.
	/// </summary>
	private IEnumerator WaitBeforeContinue()
		{
		countdown.text = "3";
		countdown.enabled = true;
		int currentCount = 3;
		while(currentCount>0)
		{
			countdown.text = ""+currentCount;
			yield return new WaitForSecondsRealtime(0.5f);
			currentCount -=1;
		}
		countdown.enabled = false;
		Time.timeScale = 1;
		AudioListener.pause = false;
		pause.enabled = true;
	}
}
