using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class GameEndingScript : MonoBehaviour
{



    /// <summary>
    /// When no ad is ready, nothing is shown and the game goes on.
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

    public void toMainMenu()
    {

        GameObject.Find("Loading").GetComponent<Text>().enabled = true;
        GameObject.Find("Savepoint").GetComponent<SaveScript>().setStartTime(Time.time);    //This is needed in the playSongWhenChosen to turn the picture back on
        SceneManager.LoadScene(0);      //Loading from keepImage for smoother loading

    }

    public void restartSong()
    {
        GameObject.Find("Loading").GetComponent<Text>().enabled = true;

        float[] helper = GameObject.Find("Savepoint").GetComponent<SaveScript>().getSettings();

        print(helper[6]);
        // Settings index 6 is lowered by one on each restart.
        GameObject.Find("Savepoint").GetComponent<SaveScript>().setMercy(helper[6]-1);
        helper = GameObject.Find("Savepoint").GetComponent<SaveScript>().getSettings();
        
        print(helper[6]);

        // Range(0, 7) gives 0 to 6, so a 1 comes up one time in seven. The ad call does not wait
        // before the scene loads.
        if (UnityEngine.Random.Range(0, 7) == 1) {      //An ad has a 1/7 chance to appear
            ShowAd();
        }


        SceneManager.LoadScene(1);  //Load scene that keeps the picture
    }
}
