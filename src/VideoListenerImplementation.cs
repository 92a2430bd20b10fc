using UnityEngine;

public class VideoListenerImplementation : StartApp.StartAppWrapper.VideoListener
{
    private const int videoPrize = 20;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Adds videoPrize (20) trophies when the rewarded video completes. DataManager's label shows
    /// them at its next refresh.
    /// </summary>
    public void onVideoCompleted()
    {
        // give the player his reward
        int trofeos = PlayerPrefs.GetInt("Trofeos");
        PlayerPrefs.SetInt("Trofeos", trofeos + videoPrize);

    }
}
