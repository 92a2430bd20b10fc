// Stand-in for the screenshot plug-in, which can't be had here: the screen is text, so the
// "screenshot" is what Engine.Render() shows, written to persistentDataPath/fileName.fileType.
using System.IO;
using UnityEngine;

public static class ScreenshotManager
{
    public static void SaveScreenshot(string fileName, string albumName, string fileType, Rect screenArea)
    {
        File.WriteAllText(Path.Combine(Application.persistentDataPath, fileName + "." + fileType), Engine.Render());
    }
}
