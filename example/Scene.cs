// The host's part that Unity's scene would be: makes in code every object that the scripts'
// fields and FindChild calls need, and wires the fields and the buttons' handlers.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Objects are named the way Program and GameTests find and tap them, so renaming one breaks those
/// lookups.
/// </summary>
public static class Scene
{
    public static void Build()
    {
        // Build runs on every test start. The engine is reset first, and GameTests relies on no
        // objects or prefs carrying over from an earlier start.
        Engine.Reset();
        Application.bundleIdentifier = "com.example.crestquiz";
        // All five scripts live on the one Game object, with an AudioSource beside them, and the
        // lines below wire their fields to each other.
        var game = new GameObject("Game");
        game.AddComponent<AudioSource>();
        var main = game.AddComponent<MainController>();
        var data = game.AddComponent<DataManager>();
        var language = game.AddComponent<LanguageController>();
        var screenshot = game.AddComponent<ScreenshotController>();
        var answer = game.AddComponent<Answer>();
        main.mainController = game;
        main.tipSound = new AudioClip { name = "tip" };
        // Chained assignments make each pair of fields point to the same script, so DataManager's
        // answer and answerController are one Answer.
        main.dataManager = answer.dataManager = data;
        main.answerManager = data.answer = data.answerController = answer;
        data.mainController = answer.mainController = main;

        // Only the menu starts active. Every other panel is inactive by Make's default and stays
        // hidden until a controller shows it.
        var menu = main.menuPanel = Make("MenuPanel", null, true);
        menu.AddComponent<StartAppBackPlugin>();
        var level = Label(menu, "Level");
        main.playerLevel = Label(menu, "PlayerLevel");
        // Tap returns the Button, and a Text is added on that same object so the language
        // controller can set the button's word, as in "Play: Jugar".
        var play = Tap(menu, "Play", b => main.goToTrivia()).gameObject.AddComponent<Text>();
        var reset = Tap(menu, "Reset", b => main.resetLevels()).gameObject.AddComponent<Text>();
        language.words = new List<Text> { play, reset, level };
        // Index 0 picks Spanish and 1 picks English.
        Tap(menu, "Espanol", b => language.loadLanguage(0));
        Tap(menu, "English", b => language.loadLanguage(1));
        Tap(menu, "Ixnolio", b => main.Ixnolio());

        var warning = main.warningPopUp = Make("WarningPanel");
        Tap(warning, "ResetYes", b => main.setZeroPlayerprefs());
        Tap(warning, "ResetNo", b => main.desactiveTip(warning));

        var quiz = main.quizPanel = Make("QuizPanel");
        // DataManager and MainController write the trophy count to this same Text, so the label
        // shows whichever of them wrote last.
        data.nivel = Label(quiz, "Nivel");
        data.trofeos = main.trofeos = Label(quiz, "Trofeos");
        // Five crest slots, Team1 to Team5, each with an arrow child that starts active. The teams
        // list keeps that order.
        for (int i = 1; i <= 5; i++)
        {
            var team = Make("Team" + i, quiz, true);
            Make("Flecha", team, true);
            data.teams.Add(team.AddComponent<Image>());
        }
        answer.row = Label(quiz, "Row");
        // Each key's handler passes its own button, so addLetter can read that button's Text and
        // turn it off. loadAnswer places only as many letters as there are keys, so an answer must
        // be at most twelve letters.
        for (int i = 1; i <= 12; i++)
        {
            var key = Tap(quiz, "Key" + i, b => answer.addLetter(b));
            // Answer reads each key's letter from a Text on the button's own object.
            key.gameObject.AddComponent<Text>();
            answer.letters.Add(key);
        }
        // The tip button is kept as a GameObject, and its Animator lets the button be animated,
        // which the screen shows as <Animate>.
        main.tipButton = Tap(quiz, "TipButton", b => main.activeTipsPanel()).gameObject;
        main.tipButton.AddComponent<Animator>();

        // One TipsPanel object is shared by three scripts, so when any of them shows or hides it,
        // the change holds for all three.
        var tips = main.tipsPanel = data.tipPanel = screenshot.tipPanel = Make("TipsPanel");
        Tap(tips, "CloseTips", b => main.closeTipsPanel());
        // Handlers that receive b can change the button that was tapped. In GameTests the reward
        // buttons show as (off) after use.
        Tap(tips, "Name", b => data.activeNameTip(b));
        Tap(tips, "Nationality", b => data.activeNationalityTip(b));
        Tap(tips, "Status", b => data.playerStatusTip());
        Tap(tips, "Position", b => data.playerPositionTip());
        Tap(tips, "Skip", b => data.activeNextLevelAlert());
        Tap(tips, "Video", b => data.videoReward(b));
        Tap(tips, "DownloadApp", b => data.downloadApp(b));
        Tap(tips, "Rate", b => data.rate(b));
        Tap(tips, "ShareFacebook", b => data.shareApp(b));
        Tap(tips, "NBA", b => data.downloadNBA(b));
        Tap(tips, "Screenshot", b => screenshot.TakePicturePressed());
        Tap(tips, "AskFriend", b => screenshot.askFriend());

        var skip = data.nextLevelAlertPanel = Make("SkipPanel");
        Tap(skip, "SkipYes", b => data.nextLevel());
        Tap(skip, "SkipNo", b => main.desactiveTip(skip));

        // The four tip panels differ only in their names. The nationality panel also gets an
        // active Flag image, so the flag shows whenever its panel does.
        data.tipNamePanel = TipPanel(main, "NamePanel", "NameTip", "CloseName");
        data.tipNacionalityPanel = TipPanel(main, "NationalityPanel", "NationalityTip", "CloseNationality");
        data.nationalityImage = Make("Flag", data.tipNacionalityPanel, true).AddComponent<Image>();
        data.statusPanel = TipPanel(main, "StatusPanel", "StatusTip", "CloseStatus");
        data.positionPanel = TipPanel(main, "PositionPanel", "PosTip", "ClosePosition");

        // MainController's winPanel shows after each right answer, while DataManager's winPanel
        // field holds the EndPanel. The two fields share a name but not an object.
        main.winPanel = Make("WinPanel");
        main.winAnswer = Label(main.winPanel, "WinAnswer");
        Tap(main.winPanel, "Continue", b => main.closeWinPanel());
        var end = data.winPanel = Make("EndPanel");
        Tap(end, "Menu", b => main.desactiveWinPanel(end));
    }

    /// <summary>
    /// Objects with no parent become roots, and active defaults to false, so a panel made with Make
    /// alone starts hidden.
    /// </summary>
    private static GameObject Make(string name, GameObject parent = null, bool active = false)
    {
        var o = new GameObject(name);
        // With no parent the null-conditional gives null, which leaves the object at the top
        // level.
        o.transform.parent = parent?.transform;
        o.SetActive(active);
        return o;
    }

    private static Text Label(GameObject parent, string name) => Make(name, parent, true).AddComponent<Text>();

    /// <summary>
    /// Makes an active button under parent. Its listener calls onClick with the button itself,
    /// which the lambda captures after the button is built.
    /// </summary>
    private static Button Tap(GameObject parent, string name, Action<Button> onClick)
    {
        var button = Make(name, parent, true).AddComponent<Button>();
        button.onClick.AddListener(() => onClick(button));
        return button;
    }

    // A tip panel holds tip/Text, which DataManager finds with FindChild, and a close button.
    private static GameObject TipPanel(MainController main, string name, string tip, string close)
    {
        var panel = Make(name);
        // The tip object is active inside the hidden panel, so its Text appears as soon as the
        // panel is shown.
        Label(Make(tip, panel, true), "Text");
        // Closing goes through MainController with the panel to hide, just as the No buttons of
        // the warning and skip panels do.
        Tap(panel, close, b => main.desactiveTip(panel));
        return panel;
    }
}
