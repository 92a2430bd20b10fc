/*
 * Runs the player-guessing quiz. It loads every player from the "Players" JSON resource, shows the
 * current player's career as a row of team crests, and sells hints for trophies. Progress and
 * currency live in PlayerPrefs: "Nivel" is the zero-based index of the current player and
 * "Trofeos" is the trophy balance, and both are read again on each call. Start sets up the ad
 * wrapper and starts LoadTeams, which must finish before loadQuestion can find any player. Hint
 * methods charge their cost once and save a "true" flag, so later presses reopen the panel for
 * free; the rate, share, download and video actions add trophies instead.
 */
using Boomlagoon.JSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Filled once by LoadTeams in file order; the saved "Nivel" value indexes into it to pick the
    /// current player.
    /// </summary>
    private List<Player> playersList = new List<Player>();
    /// <summary>
    /// Stays 0 until LoadTeams finishes, so a loadQuestion call made before then takes the
    /// win-panel branch.
    /// </summary>
    private int totalPlayers;

    /// <summary>
    /// Crest slots in display order. loadQuestion writes one slot per team of the current player,
    /// so this list needs at least as many images as the longest career.
    /// </summary>
    public List<Image> teams = new List<Image>();
    private List<int> usedPlayers = new List<int>();
    public Answer answerController;
    public string actualPlayer;
    public Answer answer;
    public Text nivel;
    public Text trofeos;
    public GameObject tipNamePanel;
    public GameObject tipNacionalityPanel;
    /// <summary>
    /// Trophy prices for hints and trophy rewards for actions. A cost is subtracted only when the
    /// balance covers it.
    /// </summary>
    private const int tipNameCost = 80;
    private const int tipNationalityCost = 20;
    private const int tipRateCost = 40;
    private const int tipVideoCost = 20;
    private const int tipFB = 20;
    private const int tipDownloadApp = 60;
    private const int tipNextLevelCost = 200;
    private const int tipPositionCost = 10;
    private const int tipNBACost = 60;
    private AdListenerImplementation adListener = new AdListenerImplementation();    
    /// <summary>
    /// Registered in Start; its onVideoCompleted adds the rewarded-video trophies.
    /// </summary>
    private VideoListenerImplementation videoListener = new VideoListenerImplementation();
    public Image nationalityImage;
    public GameObject winPanel;
    public MainController mainController;
    public GameObject tipPanel;
    public GameObject statusPanel;
    public GameObject positionPanel;
    public GameObject nextLevelAlertPanel;

    private void Start()
    {
        // The wrapper is initialized before the listener is registered and a rewarded video is
        // preloaded for videoAd to show later.
        StartApp.StartAppWrapper.init();
        StartApp.StartAppWrapper.setVideoListener(videoListener);
        StartApp.StartAppWrapper.loadAd(StartApp.StartAppWrapper.AdMode.REWARDED_VIDEO);
        StartApp.StartAppWrapper.addBanner(StartApp.StartAppWrapper.BannerType.AUTOMATIC, StartApp.StartAppWrapper.BannerPosition.TOP);
        // GetInt returns 0 for a key that was never saved, so a fresh install shows 0 trophies.
        trofeos.text = PlayerPrefs.GetInt("Trofeos").ToString();

        StarLoadingTeams();
    }

    private void Update()
    {
    }

    public void StarLoadingTeams()
    {
        StartCoroutine(LoadTeams());
    }

    private IEnumerator LoadTeams()
    {
        TextAsset file = Resources.Load<TextAsset>("Players");
        // Resources.Load is synchronous, so yielding its result only delays the parse by one
        // frame.
        yield return file;
        Debug.Log("Loaded following JSON string" + file.text);

        var json = JSONObject.Parse(file.text);
        // Each entry of "Jugadores" becomes one Player. "Apellido" is the answer, "Equipos" is the
        // ordered career, and the remaining keys are the hint texts.
        JSONArray data = json.GetArray("Jugadores");

        Debug.Log("Cantidad de jugadores" + data.Length);
        Debug.Log("ARRANCO");
        for (int i = 0; i < data.Length; i++)
        {
            Player newPlayer = new Player();
            newPlayer.setName(data[i].Obj.GetString("Apellido"));
            JSONArray teams = data[i].Obj.GetArray("Equipos");
            for (int z = 0; z < teams.Length; z++)
            {
                // ToString on a JSON string value keeps its quotes, so they are stripped to leave
                // the bare team name used for the crest path under Escudos.
                newPlayer.setTeam(teams[z].ToString().Replace("\"", string.Empty));
            }

            newPlayer.setNameTip(data[i].Obj.GetString("Nombre"));
            newPlayer.setNationalityTip(data[i].Obj.GetString("Nacionalidad"));
            newPlayer.setTipStatus(data[i].Obj.GetString("State"));
            newPlayer.setTipPosition(data[i].Obj.GetString("Position"));
            newPlayer.setTipPosicion(data[i].Obj.GetString("Posicion"));
            newPlayer.setTipEstado(data[i].Obj.GetString("Estado"));
            playersList.Add(newPlayer);
        }
        // An empty "Jugadores" array makes this index throw before totalPlayers is set.
        actualPlayer = playersList[0].getName();        
        totalPlayers = playersList.Count;
    }

    public void Back()
    {
    }

    public void Next()
    {
    }

    private void cleanTeams()
    {
        // Blanks every crest slot: it removes the sprite, makes the image fully transparent and
        // hides the arrow, so slots beyond a shorter career stay invisible.
        for (int i = 0; i < teams.Count; i++)
        {
            teams[i].overrideSprite = null;
            var color = teams[i].color;
            color.a = 0f;
            teams[i].color = color;
            teams[i].transform.FindChild("Flecha").gameObject.SetActive(false);
        }        
    }

    public void loadQuestion()
    {
        // A fresh rewarded video is preloaded for each question.
        StartApp.StartAppWrapper.loadAd(StartApp.StartAppWrapper.AdMode.REWARDED_VIDEO);
        cleanTeams();
        trofeos.text = PlayerPrefs.GetInt("Trofeos").ToString();
        int level = PlayerPrefs.GetInt("Nivel");
        // Example: with 50 players, Nivel 49 shows level "50" and the last player, while Nivel 50
        // opens the win panel.
        if (level < totalPlayers)
        {

            nivel.text = (level + 1).ToString();
            Player player = playersList[level];
            actualPlayer = player.getName();
            // The answer is stored in lower case.
            this.answer.answer = actualPlayer.ToLower();

            // Fills slots 0 to count-1 with crests loaded by team name and makes them opaque.
            // Every filled slot gets its arrow except the last, so arrows sit only between
            // consecutive clubs. Example: a career of three teams shows arrows on slots 0 and 1
            // and none on slot 2.
            for (int i = 0; i < player.getTeamLength(); i++)
            {
                teams[i].overrideSprite = Resources.Load<Sprite>("Escudos/" + player.getTeams(i));
                teams[i].transform.FindChild("Flecha").gameObject.SetActive(true);
                var color = teams[i].color;
                color.a = 255f;
                teams[i].color = color;

                if(i == player.getTeamLength()-1)
                {
                    teams[i].transform.FindChild("Flecha").gameObject.SetActive(false);
                }
            }
            this.answer.createRows();
            this.answer.loadAnswer();
        }
        else
        {
            Debug.Log("NO HAY MAS JUGADORES");
            winPanel.SetActive(true);
        }        
    }

    public void activeNameTip(Button b)
    {
        // Charges 80 trophies only on the first purchase; the "NameTip" flag is kept in
        // PlayerPrefs, and once it reads "true" the second branch reopens the panel for free. With
        // too few trophies and no flag, nothing happens. Example: a balance of 100 becomes 20.
        if (PlayerPrefs.GetInt("Trofeos") >= tipNameCost && PlayerPrefs.GetString("NameTip") != "true")
        {
            PlayerPrefs.SetInt("Trofeos", PlayerPrefs.GetInt("Trofeos") - tipNameCost);
            trofeos.text = PlayerPrefs.GetInt("Trofeos").ToString();
            
            // The hint comes from the player at the current Nivel index.
            tipNamePanel.transform.FindChild("NameTip").FindChild("Text").gameObject.GetComponent<Text>().text = playersList[PlayerPrefs.GetInt("Nivel")].getTipName();
            tipNamePanel.SetActive(true);
            PlayerPrefs.SetString("NameTip","true");            
        }else if(PlayerPrefs.GetString("NameTip") == "true")
        {
            tipNamePanel.transform.FindChild("NameTip").FindChild("Text").gameObject.GetComponent<Text>().text = playersList[PlayerPrefs.GetInt("Nivel")].getTipName();
            tipNamePanel.SetActive(true);
        }
    }

    public void activeNationalityTip(Button b)
    {
        // Same buy-once pattern as activeNameTip, at 20 trophies and keyed by "NationalityTip".
        // Both branches also show the flag sprite from Banderas, named by the nationality text.
        if (PlayerPrefs.GetInt("Trofeos") >= tipNationalityCost && PlayerPrefs.GetString("NationalityTip") != "true")
        {
            PlayerPrefs.SetInt("Trofeos", PlayerPrefs.GetInt("Trofeos") - tipNationalityCost);
            trofeos.text = PlayerPrefs.GetInt("Trofeos").ToString();

            tipNacionalityPanel.transform.FindChild("NationalityTip").FindChild("Text").gameObject.GetComponent<Text>().text = playersList[PlayerPrefs.GetInt("Nivel")].getTipNationality();
            tipNacionalityPanel.SetActive(true);
            nationalityImage.overrideSprite = Resources.Load<Sprite>("Banderas/" + playersList[PlayerPrefs.GetInt("Nivel")].getTipNationality());
            PlayerPrefs.SetString("NationalityTip","true");
        }else if(PlayerPrefs.GetString("NationalityTip") == "true")
        {
            tipNacionalityPanel.transform.FindChild("NationalityTip").FindChild("Text").gameObject.GetComponent<Text>().text = playersList[PlayerPrefs.GetInt("Nivel")].getTipNationality();
            tipNacionalityPanel.SetActive(true);
            nationalityImage.overrideSprite = Resources.Load<Sprite>("Banderas/" + playersList[PlayerPrefs.GetInt("Nivel")].getTipNationality());
        }
    }

    public void videoReward(Button b)
    {
        StartCoroutine(videoAd(b));

    }

    private IEnumerator videoAd(Button b)
    {
        // After 0.3 seconds the preloaded video is shown and the next one is loaded at once. The
        // trophies come from videoListener's onVideoCompleted, not from here; this method only
        // sets the "VideoTip" flag and disables the button.
        yield return new WaitForSeconds(0.3f);
        StartApp.StartAppWrapper.showAd();
        StartApp.StartAppWrapper.loadAd(StartApp.StartAppWrapper.AdMode.REWARDED_VIDEO);
        PlayerPrefs.SetString("VideoTip", "true");
        b.interactable = false;
    }
    public void downloadApp(Button b)
    {
        // Loads and shows an ad with adListener attached. One second later, downloadAppTimer
        // disables the button only if "AppTip" reads "true" by then.
        StartApp.StartAppWrapper.loadAd();
        StartApp.StartAppWrapper.showAd(adListener);
        StartCoroutine(downloadAppTimer(b));
    }

    private IEnumerator downloadAppTimer(Button b)
    {
        yield return new WaitForSeconds(1f);
        if(PlayerPrefs.GetString("AppTip") == "true")
        {
            b.interactable = false;
        }
    }
    public void rate(Button b)
    {
        // Opens this app's store page by bundle identifier and adds 40 trophies as soon as the
        // page opens. The trophy label is not updated here; loadQuestion reads the balance again.
        Application.OpenURL("http://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);
        PlayerPrefs.SetInt("Trofeos", PlayerPrefs.GetInt("Trofeos") + tipRateCost);
        PlayerPrefs.SetString("Rate", "true");
        b.interactable = false;
    }

    public void shareApp(Button b)
    {
        // The store link is URI-escaped because it is passed as a query value of the share page.
        // The 20 trophies are added as soon as the page opens.
        var url = "https://www.facebook.com/sharer/sharer.php?u=" + System.Uri.EscapeUriString("http://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);
        Application.OpenURL(url);
        PlayerPrefs.SetInt("Trofeos", PlayerPrefs.GetInt("Trofeos") + tipFB);
        PlayerPrefs.SetString("ShareApp", "true");
        b.interactable = false;
    }

    public void nextLevel()
    {
        // Skipping a player costs 200 trophies. With a smaller balance, the alert stays open and
        // nothing changes. answerController.nextLevel performs the advance itself.
        if (PlayerPrefs.GetInt("Trofeos") >= tipNextLevelCost)
        {
            nextLevelAlertPanel.SetActive(false);
            PlayerPrefs.SetInt("Trofeos", PlayerPrefs.GetInt("Trofeos") - tipNextLevelCost);
            trofeos.text = PlayerPrefs.GetInt("Trofeos").ToString();
            tipPanel.SetActive(false);
            answerController.nextLevel();
        }
    }

    public void activeNextLevelAlert()
    {
        nextLevelAlertPanel.SetActive(true);

    }

    public void playerStatusTip()
    {
        // A free hint. "Espanol" selects the text from the "Estado" key, and any other value
        // selects the "State" text.
        if (PlayerPrefs.GetString("Idioma") == "Espanol")
        {
            statusPanel.transform.FindChild("StatusTip").FindChild("Text").gameObject.GetComponent<Text>().text = playersList[PlayerPrefs.GetInt("Nivel")].getTipEstado();
        }
        else
        {
            statusPanel.transform.FindChild("StatusTip").FindChild("Text").gameObject.GetComponent<Text>().text = playersList[PlayerPrefs.GetInt("Nivel")].getTipStatus();
        }
        statusPanel.SetActive(true);
    }

    public void playerPositionTip()
    {
        // Buy-once at 10 trophies under the "PositionTip" flag. In both branches the language
        // setting chooses between the "Posicion" and "Position" texts.
        if (PlayerPrefs.GetInt("Trofeos") >= tipPositionCost && PlayerPrefs.GetString("PositionTip") != "true")
        {
            PlayerPrefs.SetInt("Trofeos", PlayerPrefs.GetInt("Trofeos") - tipPositionCost);
            trofeos.text = PlayerPrefs.GetInt("Trofeos").ToString();
            if (PlayerPrefs.GetString("Idioma") == "Espanol")
            {
                positionPanel.transform.FindChild("PosTip").FindChild("Text").gameObject.GetComponent<Text>().text = playersList[PlayerPrefs.GetInt("Nivel")].getTipPosicion();
            }
            else
            {
                positionPanel.transform.FindChild("PosTip").FindChild("Text").gameObject.GetComponent<Text>().text = playersList[PlayerPrefs.GetInt("Nivel")].getTipPos();
            }

            positionPanel.SetActive(true);
            PlayerPrefs.SetString("PositionTip", "true");
        }else if(PlayerPrefs.GetString("PositionTip") == "true")
        {
            if (PlayerPrefs.GetString("Idioma") == "Espanol")
            {
                positionPanel.transform.FindChild("PosTip").FindChild("Text").gameObject.GetComponent<Text>().text = playersList[PlayerPrefs.GetInt("Nivel")].getTipPosicion();
            }
            else
            {
                positionPanel.transform.FindChild("PosTip").FindChild("Text").gameObject.GetComponent<Text>().text = playersList[PlayerPrefs.GetInt("Nivel")].getTipPos();
            }

            positionPanel.SetActive(true);            
        }        
    }

    public void downloadNBA(Button b)
    {
        // Adds 60 trophies as soon as the store page opens and saves this action's flag.
        Application.OpenURL("http://play.google.com/store/apps/details?id=com.example.nbacareerquiz");
        PlayerPrefs.SetInt("Trofeos", PlayerPrefs.GetInt("Trofeos") + tipNBACost);
        PlayerPrefs.SetString("DownloadNBA", "true");
        b.interactable = false;
    }

    [System.Serializable]
    public class UsedPlayer
    {
        public int[] jugador;
    }
}
