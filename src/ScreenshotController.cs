/*
 * Shares a screenshot through the Android share sheet at a price of 5 trophies. A press checks the
 * balance, then starts two coroutines together. CaptureScreen hides tipPanel for the frame it
 * saves. sharePhotoFacebook waits 0.1 seconds and an end of frame, takes the last ".jpeg" path
 * found under persistentDataPath, and sends it. The trophies are subtracted only on a device,
 * after the chooser starts.
 */
using Boomlagoon.JSON;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ScreenshotController : MonoBehaviour
{
    /// <summary>
    /// Price of a share. The balance is checked on the press, but the charge comes only after the
    /// share intent starts.
    /// </summary>
    private const int tipShare = 5;
    private bool isProcessing;
    public GameObject tipPanel;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void OnClickScreenCaptureButton()
    {
        if (PlayerPrefs.GetInt("Trofeos") >= tipShare)
        {
            StartCoroutine(CaptureScreen());
            StartCoroutine(sharePhotoFacebook());
        }
    }

    public IEnumerator CaptureScreen()
    {
        tipPanel.SetActive(false);
        // Waiting for the end of the frame lets that frame render without tipPanel before the
        // capture; the panel returns 0.2 seconds later.
        yield return new WaitForEndOfFrame();
        string imagePath = "PlayerQuiz";
        ScreenshotManager.SaveScreenshot(imagePath, "PlayerQuiz", "jpeg", new Rect());

        yield return new WaitForSeconds(0.2f);
        tipPanel.SetActive(true);
    }

    /// <summary>
    /// Builds a name such as screen_1080x1920_ followed by the local time as
    /// year-month-day_hour-minute-second and .png. The logged path uses the same pattern.
    /// </summary>
    public static string ScreenShotName()
    {
        Debug.Log(string.Format(Application.dataPath + "../screens/screen_{0}x{1}_{2}.png",
                             Screen.width, Screen.height,
                             System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss")));

        return string.Format("screen_{0}x{1}_{2}.png",
                             Screen.width, Screen.height,
                             System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
    }

    private string saveScreenshotToSDCard()
    {
        // Reads the whole screen into an RGB texture, encodes it as PNG and frees the texture
        // before writing. The file name is built from the current date and time with slashes and
        // colons removed.
        Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
        byte[] byteArray = screenTexture.EncodeToPNG();
        Destroy(screenTexture);
	    string filePath = Application.persistentDataPath+"/"+"PlayerQuiz"+System.DateTime.Now.ToString().Replace("/", string.Empty).Replace(":", string.Empty).Trim()+
                 ".png";
        File.WriteAllBytes(filePath, byteArray);
        return filePath; 
    }

    public void TakePicturePressed()
    {
        OnClickScreenCaptureButton();
    }

    /// <summary>
    /// Skips the capture and shares the last screenshot, with the same trophy check.
    /// </summary>
    public void askFriend()
    {
        if (PlayerPrefs.GetInt("Trofeos") >= tipShare)
        {
            StartCoroutine(sharePhotoFacebook());
        }
    }

    private IEnumerator sharePhotoFacebook()
    {
        yield return new WaitForSeconds(0.1f);
        isProcessing = true;

        yield return new WaitForEndOfFrame();
        string[] PhotoPaths = Directory.GetFiles(Application.persistentDataPath, "*.jpeg", SearchOption.AllDirectories);
        // With no saved .jpeg there is nothing to send, so the coroutine ends without charging.
        if (PhotoPaths.Length == 0)
        {
            isProcessing = false;
            yield break;
        }
        byte[] dataToSave = File.ReadAllBytes(PhotoPaths[PhotoPaths.Length - 1]);
        string destination = PhotoPaths[PhotoPaths.Length - 1];
        File.WriteAllBytes(destination, dataToSave);
        // The intent is built only outside the editor, so editor runs never subtract trophies.
        if (!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            // The receiving app can't read a path in this app's files, so the image is shared
            // through the media store's content URI.
            string imageUri = new AndroidJavaClass("android.provider.MediaStore$Images$Media").CallStatic<string>("insertImage",
                currentActivity.Call<AndroidJavaObject>("getContentResolver"), destination, "PlayerQuiz", "PlayerQuiz");

            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", imageUri);

            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "SUBJECT");
            intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");

            AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Help Me");
            currentActivity.Call("startActivity", jChooser);
            PlayerPrefs.SetInt("Trofeos", PlayerPrefs.GetInt("Trofeos")-tipShare);
        }
        isProcessing = false;
    }
}
