using UnityEngine;

public class AdListenerImplementation : StartApp.StartAppWrapper.AdListener
{
    // DataManager's tipDownloadApp
    private const int appPrize = 60;

    /// <summary>
    /// Adds appPrize (60) trophies when the app ad shows, and sets "AppTip", which
    /// DataManager.downloadAppTimer reads to turn the button off.
    /// </summary>
    public void onAdDisplayed()
    {
        PlayerPrefs.SetInt("Trofeos", PlayerPrefs.GetInt("Trofeos") + appPrize);
        PlayerPrefs.SetString("AppTip", "true");
    }
}
