/*
 * Plays the game end to end through Engine, the way a player would. Each test rebuilds the scene
 * from a few stored prefs, taps objects by name, lets time pass, and then checks the rendered text
 * screen and PlayerPrefs. Start, Tap, Type and the small readers below are the only ways the tests
 * reach the game. Tap lets time pass after each click, but Type lets none, so a test runs the
 * engine itself before checking anything that takes time. Together the checks pin down each cost
 * and reward, when each panel shows, and the steps the back key takes.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One class: the engine's state is static, so the tests must not run in parallel.
public class GameTests
{
    // The players in Resources/Players.json: Messi, Zidane, Henry.
    private static void Start(string prefs = "")
    {
        // A new temporary folder on each start keeps one test from finding another test's
        // screenshot file.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        // prefs holds space-separated key=value pairs: "Nivel=1 NameTip=true" sets two prefs, and
        // an empty string sets none. A pair without = has no value and throws.
        foreach (var pref in prefs.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=')))
        {
            // Values are stored as strings, even those the game reads back with GetInt.
            PlayerPrefs.SetString(pref[0], pref[1]);
        }
        // Prefs are set before Build, so the menu shows the stored level and language as soon as
        // the game starts.
        Scene.Build();
        Engine.Run(0.5);
    }

    /// <summary>
    /// Letting half a second pass after each click gives panel switches time to finish. The switch
    /// after Play ends between 0.25 and 0.3 seconds.
    /// </summary>
    private static void Tap(params string[] names)
    {
        foreach (var name in names)
        {
            Engine.Click(name);
            Engine.Run(0.5);
        }
    }

    private static void Type(string word)
    {
        foreach (var letter in word)
        {
            // Each letter taps the first key that is still enabled and shows it. Typed keys turn
            // off, so a repeated letter uses another key, and a letter no enabled key shows makes
            // First throw.
            Engine.Click(Enumerable.Range(1, 12).Select(i => "Key" + i)
                .First(k => GameObject.Find(k).GetComponent<Button>().interactable && Text(k) == letter.ToString()));
        }
    }

    /// <summary>
    /// Looks objects up by name, so each name must be unique in the scene.
    /// </summary>
    private static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    private static int Trophies => PlayerPrefs.GetInt("Trofeos");
    private static string Screen => Engine.Render();

    [Fact]
    public void StartShowsStoredLevelAndLanguage()
    {
        // Stored Nivel counts solved players from zero, so Nivel=1 shows level 2. With no prefs
        // the menu shows level 1 in English.
        Start("Nivel=1 Idioma=Espanol");
        Assert.Contains("PlayerLevel:  2\n  Play: Jugar\n  Reset: Reiniciar", Screen);
        Start();
        Assert.Contains("Level: Level\n  PlayerLevel:  1\n  Play: Play", Screen);
    }

    [Fact]
    public void PlayShowsTheCrestsInCareerOrder()
    {
        Start();
        // Click and Run are called directly here to time the switch: the quiz is not up at 0.25
        // seconds, and by 0.3 seconds the menu is gone.
        Engine.Click("Play");
        Engine.Run(0.25);
        Assert.DoesNotContain("QuizPanel", Screen);
        Engine.Run(0.05);
        Assert.DoesNotContain("MenuPanel", Screen);
        // The first answer has five letters, so the row shows five blanks. Only three crest slots
        // are filled, and only the first two keep an arrow.
        Assert.Contains("Nivel: 1\n  Trofeos: 0\n  Team1[Barcelona]\n    Flecha\n  Team2[PSG]\n    Flecha\n  Team3[Inter Miami]\n  Team4\n  Team5\n  Row: _____\n  Key1: ", Screen);
        Assert.Contains("TipButton\n", Screen);
        // After five seconds on the quiz the tip button animates. After going back and playing
        // again, it does not, even after a longer wait.
        Engine.Run(5);
        Assert.Contains("TipButton <Animate>", Screen);
        Engine.Back();
        Engine.Run(0.1);
        Engine.Click("Play");
        Engine.Run(5.5);
        Assert.DoesNotContain("<Animate>", Screen);
    }

    [Fact]
    public void AnswerWinsOrClears()
    {
        Start("Nivel=1 NameTip=true");
        Tap("Play");
        // At level 1 the answer has six letters. Five typed letters leave one blank, and a wrong
        // sixth letter clears the row.
        Type("enadi");
        Assert.Equal("enadi_", Text("Row"));
        Type("z");
        Assert.Equal("______", Text("Row"));
        Type("zidane");
        // Type lets no time pass, so the engine runs before the test looks for the win panel.
        Engine.Run(0.5);
        Assert.Contains("WinAnswer: ZIDANE", Screen);
        Assert.Contains("Team1[Monaco]", Screen);
        Assert.Equal(2, PlayerPrefs.GetInt("Nivel"));
        Assert.Equal("false", PlayerPrefs.GetString("NameTip"));
        Tap("Continue");
        Assert.DoesNotContain("EndPanel", Screen);
        // The end panel appears only after the last of the three players is answered.
        Type("henry");
        Engine.Run(0.5);
        Assert.Contains("EndPanel", Screen);
    }

    [Fact]
    public void ClosingTipsShowsStoredTrophies()
    {
        Start();
        // Rate adds 40 to the stored trophies at once, but the quiz label keeps the old count
        // until the tips panel closes.
        Tap("Play", "TipButton", "Rate");
        Assert.Contains("TipsPanel", Screen);
        Assert.Contains("Trofeos: 0", Screen);
        Tap("CloseTips");
        Assert.DoesNotContain("TipsPanel", Screen);
        Assert.Contains("Trofeos: 40", Screen);
    }

    [Fact]
    public void NameTipIsPaidOncePerPlayer()
    {
        // The name tip costs 80, so 100 leaves 20. Reopening it for the same player is free while
        // NameTip stays true. Once the flag is cleared, 20 trophies can't pay, and the panel stays
        // closed.
        Start("Trofeos=100");
        Tap("Play", "TipButton", "Name");
        Assert.Contains("NameTip\n    Text: Lionel", Screen);
        Assert.Contains("Trofeos: 20", Screen);
        Tap("CloseName", "Name");
        Assert.Contains("NamePanel", Screen);
        Assert.Equal(20, Trophies);
        PlayerPrefs.SetString("NameTip", "false");
        Tap("CloseName", "Name");
        Assert.DoesNotContain("NamePanel", Screen);
        Assert.Equal(20, Trophies);
    }

    [Fact]
    public void NationalityTipShowsTheFlag()
    {
        // The nationality tip costs 20, so 20 leaves 0. It shows the country both as text and as
        // the flag image.
        Start("Trofeos=20");
        Tap("Play", "TipButton", "Nationality");
        Assert.Contains("NationalityTip\n    Text: Argentina\n", Screen);
        Assert.Contains("Flag[Argentina]", Screen);
        Assert.Equal(0, Trophies);
    }

    [Fact]
    public void StatusTipIsFreeInEitherLanguage()
    {
        // The tip text follows Idioma when the tip opens, so changing the pref switches its
        // language without a rebuild.
        Start();
        Tap("Play", "TipButton", "Status");
        Assert.Contains("Text: Active", Screen);
        PlayerPrefs.SetString("Idioma", "Espanol");
        Tap("CloseStatus", "Status");
        Assert.Contains("Text: Activo", Screen);
    }

    [Fact]
    public void PositionTipCostsTenInEitherLanguage()
    {
        // The position tip costs 10, so 10 leaves 0. Idioma=Ingles gives the English word.
        Start("Trofeos=10 Idioma=Espanol");
        Tap("Play", "TipButton", "Position");
        Assert.Contains("Text: Delantero", Screen);
        Assert.Equal(0, Trophies);
        PlayerPrefs.SetString("Idioma", "Ingles");
        Tap("ClosePosition", "Position");
        Assert.Contains("Text: Forward", Screen);
    }

    [Fact]
    public void SkipCostsTwoHundred()
    {
        // Skipping costs 200: 250 leaves 50 and moves to the next player. With only 50 the confirm
        // panel stays open, and neither the player nor the count changes.
        Start("Trofeos=250");
        Tap("Play", "TipButton", "Skip");
        Assert.Contains("SkipPanel", Screen);
        Tap("SkipYes");
        Assert.Contains("Team1[Cannes]", Screen);
        Assert.DoesNotContain("SkipPanel", Screen);
        Assert.Equal(50, Trophies);
        Tap("TipButton", "Skip", "SkipYes");
        Assert.Contains("Team1[Cannes]", Screen);
        Assert.Contains("SkipPanel", Screen);
        Assert.Equal(50, Trophies);
    }

    [Fact]
    public void VideoRewardsTwenty()
    {
        // The rewarded video pays 20 and turns its button off.
        Start();
        Tap("Play", "TipButton", "Video");
        Assert.Equal(20, Trophies);
        Assert.Contains("Video (off)", Screen);
    }

    [Fact]
    public void AppAdRewardsSixty()
    {
        Start();
        // The app ad pays 60 at once, but its button shows as off only after more time passes.
        Tap("Play", "TipButton", "DownloadApp");
        Assert.Equal(60, Trophies);
        Assert.Equal("true", PlayerPrefs.GetString("AppTip"));
        Assert.Contains("DownloadApp\n", Screen);
        Engine.Run(0.5);
        Assert.Contains("DownloadApp (off)", Screen);
    }

    [Fact]
    public void RateShareAndNbaReward()
    {
        // Rate pays 40, ShareFacebook 20 and NBA 60, so the totals run 40, 60, 120, and each
        // button turns off.
        Start();
        Tap("Play", "TipButton", "Rate");
        Assert.Equal(40, Trophies);
        Tap("ShareFacebook");
        Assert.Equal(60, Trophies);
        Tap("NBA");
        Assert.Equal(120, Trophies);
        Assert.Contains("Rate (off)\n  ShareFacebook (off)\n  NBA (off)", Screen);
    }

    [Fact]
    public void ScreenshotHoldsTheQuizAndCostsFive()
    {
        // With 4 trophies the screenshot, which costs 5, is refused and no file is written.
        Start("Trofeos=4");
        var file = Path.Combine(Application.persistentDataPath, "PlayerQuiz.jpeg");
        Tap("Play", "TipButton", "Screenshot");
        Assert.False(File.Exists(file));
        PlayerPrefs.SetInt("Trofeos", 5);
        var phone = new StringWriter();
        // Console output is captured so the test can read the share request the game prints.
        System.Console.SetOut(phone);
        Tap("Screenshot");
        Assert.Contains("EXTRA_STREAM", phone.ToString());
        Assert.DoesNotContain("file://", phone.ToString());
        // The file holds the quiz without the tips panel, and the tips panel is back on screen
        // afterwards.
        Assert.Contains("Team1[Barcelona]", File.ReadAllText(file));
        Assert.DoesNotContain("TipsPanel", File.ReadAllText(file));
        Assert.Contains("TipsPanel", Screen);
        Assert.Equal(0, Trophies);
    }

    [Fact]
    public void AskFriendSharesOnlyAScreenshot()
    {
        // Asking a friend before any screenshot costs nothing. After a screenshot, the screenshot
        // and the question cost 5 each, so 10 leaves 0.
        Start("Trofeos=10");
        Tap("Play", "TipButton", "AskFriend");
        Assert.Equal(10, Trophies);
        Tap("Screenshot", "AskFriend");
        Assert.Equal(0, Trophies);
    }

    [Fact]
    public void LanguageButtonsSwitchTheWords()
    {
        // The language buttons store Idioma as Espanol and Ingles.
        Start();
        Tap("Espanol");
        Assert.Contains("Level: Nivel", Screen);
        Assert.Equal("Espanol", PlayerPrefs.GetString("Idioma"));
        Tap("English");
        Assert.Contains("Level: Level", Screen);
        Assert.Equal("Ingles", PlayerPrefs.GetString("Idioma"));
    }

    [Fact]
    public void ResetAsksFirst()
    {
        // Reset asks first: No keeps Nivel at 2, and Yes sets it to 0, so the menu shows level 1.
        Start("Nivel=2");
        Tap("Reset", "ResetNo");
        Assert.DoesNotContain("WarningPanel", Screen);
        Assert.Equal(2, PlayerPrefs.GetInt("Nivel"));
        Tap("Reset");
        Assert.Contains("WarningPanel", Screen);
        Tap("ResetYes");
        Assert.Equal(0, PlayerPrefs.GetInt("Nivel"));
        Assert.Contains("PlayerLevel:  1\n", Screen);
    }

    [Fact]
    public void BackKeyLeavesTipsThenQuizThenGame()
    {
        // The back key closes the innermost layer first: the tips panel, then the quiz back to the
        // menu, then the game itself.
        Start("Nivel=1");
        Tap("Play", "TipButton");
        Engine.Back();
        Engine.Run(0.1);
        Assert.DoesNotContain("TipsPanel", Screen);
        Assert.Contains("QuizPanel", Screen);
        // The row is taken while the quiz is shown, so it can still be read after its panel
        // closes.
        var row = GameObject.Find("Row").GetComponent<Text>();
        // One typed letter gives leaving the quiz something to clear: "z_____" becomes six blanks.
        Type("z");
        Engine.Back();
        Engine.Run(0.1);
        Assert.DoesNotContain("QuizPanel", Screen);
        Assert.Contains("MenuPanel", Screen);
        Assert.Contains("PlayerLevel:  2", Screen);
        Assert.Equal("______", row.text);
        Assert.False(Engine.HasQuit);
        Engine.Back();
        Engine.Run(0.1);
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void IxnolioLeadsToTheEnd()
    {
        // Ixnolio grants 200 trophies and makes Play go straight to the end panel. The Menu button
        // then leaves only the menu on screen.
        Start();
        Tap("Ixnolio");
        Assert.Equal(200, Trophies);
        Tap("Play");
        Assert.Contains("EndPanel", Screen);
        Tap("Menu");
        Assert.DoesNotContain("EndPanel", Screen);
        Assert.DoesNotContain("QuizPanel", Screen);
        Assert.Contains("MenuPanel", Screen);
    }
}
