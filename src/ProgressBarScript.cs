/*
 * While a Player-tagged object exists, fills a progress image with the share of the current song
 * already played.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarScript : MonoBehaviour {
	public Image progress;
	public void Update()
	{
		if (GameObject.FindWithTag("Player") != null) {
			// Divides the seconds elapsed since the stored start time by the song length, which is
			// parsed from a millisecond string. A length of "180000" gives 180 s, so at 90 s in
			// the bar is half full.
			progress.fillAmount = (Time.time - GameObject.Find ("Savepoint").GetComponent<SaveScript>().getStartingtime()) /
			(float.Parse (GameObject.Find ("Savepoint").GetComponent<SaveScript>().getSongLength()) / 1000);
		}
	}
}
