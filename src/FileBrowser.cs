using System;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Lists the songs on the device plus one built-in song in an IMGUI scroll view.
/// </summary>
public class FileBrowser : MonoBehaviour
{
    //Font
    public int fontsize;
    public GameObject button; // a button "prefab" to dynamically instantiate the list of files

    public GUIStyle style;
    Vector2 scrollPosition;
    public Texture2D icon;
    public Font usedFont;
    private bool started = false;

    public GUISkin usedGUISkin;

    AndroidJavaClass musicFinder;
    AndroidJavaObject objContext;

    GameObject[] text;

    private string[] titles;
    private string[] uris;
    private string[] songLengths;
    private string[] songID;


    private float widthScaling;
    private float heightScaling;


    private int currentChoice;

    private int NumberOfObjects;

    public float ScrollingSpeed = 3f;
    public float scWidth = 400f;
    Rect uiRect;

    public float px;

    string searchBoxText = string.Empty;
    public string temptext = string.Empty;
    void Start()
    {
        AndroidJNI.AttachCurrentThread();

        /* java vars */
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        musicFinder = new AndroidJavaClass("com.Dradevia.Visualizer.musicFinder");
        AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject contentResolver = activity.Call<AndroidJavaObject>("getContentResolver");

        // The first argument picks the column. The four arrays are used side by side, so they must
        // be the same length and in the same order.
        titles = musicFinder.CallStatic<string[]>("prepare", 2, contentResolver);
        uris = musicFinder.CallStatic<string[]>("prepare", 0, contentResolver);
        songLengths = musicFinder.CallStatic<string[]>("prepare", 3, contentResolver);    //Music's length
        songID = musicFinder.CallStatic<string[]>("prepare", 4, contentResolver); //This is necessary so that the original on can also have it

        //On the first start, the default song is chosen
        if (GameObject.Find("Savepoint").GetComponent<SaveScript>().getStarted())
        {
            GameObject.Find("Savepoint").GetComponent<SaveScript>().UpdateValues("Breathing Oxygen and Gasoline", Application.streamingAssetsPath + "/OAG.mp3", "230295", "9001");
        }


        GameObject.Find("Savepoint").GetComponent<SaveScript>().setAmountOfSongs(titles.Length);   //To have a static amount even when getting back to the browser without the song already being chosen

        // This value is overwritten right away by the saved choice.
        currentChoice = titles.Length;  //To not have the default song chooded when not still chosen

        currentChoice = GameObject.Find("Savepoint").GetComponent<SaveScript>().getSongChoice(); //Getting the call back from the savepoint

        for (int j = 0; j < uris.Length; j++)   //Change spaces to "%20" for path
        {
            uris[j] = uris[j].Replace(" ", "%20");
        }
        // The built-in song is appended last in all four arrays, so its index is the device song
        // count, the same value saved by setAmountOfSongs.
        songID = addtoarray(songID, "9001"); //Give original it's own ID
        uris = addtoarray(uris, Application.streamingAssetsPath + "/OAG.mp3");  //Give original it's address
        titles = addtoarray(titles, "Breathing Oxygen and Gasoline");  //Give original it's own title
        songLengths = addtoarray(songLengths, "230295");      //Give original it's own length

        widthScaling = ((float)Screen.width) / 800;     //Scaling is the stretching of textboxes and sliders vertically and horizontally
        heightScaling = ((float)Screen.height) / 600;

        scrollPosition = Vector2.zero;

        NumberOfObjects = 0;    //Old variable from a previous try, still in use

        for (int i = 0; i < titles.Length; i++)
        {
            // The list height counts songs of at least 3.5 s, but the list shows only songs from
            // 41 s to 600 s, so the scroll area can be larger than its contents.
            if (int.Parse(songLengths[i]) < 3500) continue;
            NumberOfObjects += 1;
        }
    }

    public void OnGUI()
    {
        GUI.skin = usedGUISkin; //Change skin
        GUI.skin.button.normal.background = Texture2D.blackTexture; //Change stylings
        GUI.skin.button.active.background = Texture2D.blackTexture; //We have global stylings
        GUI.skin.button.hover.background = Texture2D.blackTexture;  //so easier-peasier
        GUI.skin.button.alignment = TextAnchor.MiddleLeft;
        GUI.skin.font = usedFont;

        searchBoxText = GUI.TextField(new Rect(320 * widthScaling, 100 * heightScaling, scWidth * widthScaling, 50 * heightScaling), searchBoxText);  //Searchbox
        // Each row takes 55 units and the extra 4 leave room for the headers.
        scrollPosition = GUI.BeginScrollView(new Rect(320 * widthScaling, 150 * heightScaling, (scWidth + 10) * widthScaling, 300 * heightScaling), scrollPosition, new Rect(0, 0, widthScaling * scWidth, (NumberOfObjects + 4) * 55 * heightScaling));
        //Scrollrectangle


        int iterations = 10;    //Layout every time
        GUI.Label(new Rect(0, iterations * heightScaling, scWidth * widthScaling, 50 * heightScaling), "Your songs:");
        iterations = 65;    //Where do you want the songs to be after "your songs"
        for (int i = 0; i < titles.Length; i++)  //Go through all songs
        {
            if (searchBoxText != temptext) //When you are writing in the search box to reset the scrolling
            {
                scrollPosition.y = 0;
            }

            // The last entry is always the built-in song, so its header goes just before it.
            if (i == titles.Length -1)
            {
                GUI.color = Color.white;    //Color to make sure the color still
                GUI.Label(new Rect(0, iterations * heightScaling, scWidth * widthScaling, 50 * heightScaling), "Default songs:");
                iterations += 55;    //Where to place from "defaults"
            }

            temptext = searchBoxText; //Remembering the search text

            // Lengths are in milliseconds, so songs from 41 s to 10 min are shown. Skipped songs
            // do not advance the layout.
            if (int.Parse(songLengths[i]) < 41000 || int.Parse(songLengths[i]) > 600000 || !(titles[i].ToLower()).Contains(searchBoxText.ToLower())) continue;
            //Only displaying songs that can actually be played

            if (((scrollPosition.y + 20 + 50 * heightScaling * 10) > (((iterations - 20) / 55 * heightScaling * 55) + 20)) && ((scrollPosition.y - 300) < ((iterations - 20) / 55 * heightScaling * 55) + 20))
            { //Display only those songs which are in sight in the box. Otherwise would have possibly thousands of buttons drawn at once.
                if (i == currentChoice)     //Indicating the chosen discerningly
                {
                    GUI.color = Color.red;
                }
                else
                {
                    GUI.color = Color.white;

                }
                GUI.DrawTexture(new Rect(0, iterations * heightScaling, scWidth * widthScaling, 50 * heightScaling), icon); //Nice little note symbol
                //Button, where you can choose your song
                if (GUI.Button(new Rect(px, iterations * heightScaling, scWidth * widthScaling, 50 * heightScaling), ("   " + titles[i])))    //choose this song buttons
                {
                    // "9001" marks the built-in song, which already has a full streaming-assets
                    // path.
                    if (songID[i] == "9001")
                    { //If it's the original, we can read the path normally
                        GameObject.Find("Savepoint").GetComponent<SaveScript>().UpdateValues(titles[i], uris[i], songLengths[i], songID[i]);
                    }
                    else  //Else we need to use "file://" to read in the file from outside the game's directory.
                        GameObject.Find("Savepoint").GetComponent<SaveScript>().UpdateValues(titles[i], "file://" + uris[i], songLengths[i], songID[i]);

                    GameObject.Find("Main Camera").GetComponent<playSongWhenChosen>().changeSong(); // Send song data to the player with the data.


                    currentChoice = i;  //save to change the color
                    GameObject.Find("Savepoint").GetComponent<SaveScript>().setSongChoice(i);   //Saving the choice

                }
                iterations += 55;
            }
            else    //If in the "drawn" list, but not in sight, we move to the next item
            {
                iterations += 55;
            }
        }

        GUI.EndScrollView();
    }

    public void setCurrentChoice(int choice)
    {
        currentChoice = choice;

    }

    public void Update()
    {
        foreach (Touch touch2 in Input.touches)
        {
            switch (touch2.phase)
            {
                case TouchPhase.Ended:
                    break;
                case TouchPhase.Began:
                    break;
                case TouchPhase.Moved:
                    scrollPosition = new Vector2(scrollPosition.x, Mathf.Clamp((scrollPosition.y + touch2.deltaPosition.y * ScrollingSpeed), 0, (NumberOfObjects + 4) * 55 * heightScaling));  //Scrolling the list up and down
                    break;
            }
        }
    }

    public string[] getTitles()
    {
        return titles;
    }

    /// <summary>
    /// Returns a new array one longer than the original, with the item at the end. The original
    /// array is not changed.
    /// </summary>
    public string[] addtoarray(string[] original, string thing)
    {
        int origLength = original.Length + 1;
        string[] temp = new string[origLength];
        for (int i = 0; i < origLength - 1; i++)
        {
            temp[i] = original[i];
        }
        temp[origLength - 1] = thing;

        return temp;
    }
}
