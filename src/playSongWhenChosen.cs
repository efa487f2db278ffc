using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the song that the Savepoint holds, on this camera's AudioSource.
/// </summary>
public class playSongWhenChosen : MonoBehaviour {
	private AudioSource source;

	void Start () {
		source = GetComponent<AudioSource> ();
		StartCoroutine (loadSong ());
	}

	public void changeSong(){
		StartCoroutine (loadSong ());
	}

	private IEnumerator loadSong(){
		// Waits a frame, so that on the first start FileBrowser has stored the built-in song.
		yield return null;
		SaveScript save = GameObject.Find ("Savepoint").GetComponent<SaveScript> ();
		WWW www = new WWW (save.getSongUri ());
		yield return www;
		source.clip = www.GetAudioClip (false, false);
		source.Play ();
		save.setStartTime (Time.time);
	}
}
