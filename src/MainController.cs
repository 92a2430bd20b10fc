/*
 * Drives the screen flow between a menu, a quiz, a tips panel and a win panel, recording the
 * current one in actualPanel so the Escape key can step back. Entering the quiz swaps panels after
 * a short delay, loads a question through dataManager and starts a repeating pulse on the hint
 * button. Opening tips plays a sound and shows a top banner ad, which closing tips or leaving the
 * menu removes. The saved "Nivel" value is zero-based and shown plus one.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using StartApp;

public class MainController : MonoBehaviour {

	public GameObject quizPanel;
	public GameObject tipsPanel;
	public GameObject winPanel;
	public GameObject menuPanel;
	public GameObject warningPopUp;
	public Text winAnswer;
	public Text playerLevel;
	public Text trofeos;
	public DataManager dataManager;
	public Answer answerManager;
	public GameObject tipButton;
	public GameObject mainController;
	public AudioClip tipSound;
	/// <summary>
	/// This is the panel goBack treats as current; the win panel is never stored here.
	/// </summary>
	private GameObject actualPanel;
	private bool tipAnimating;

	void Start() 
	{
		actualPanel = menuPanel;
		// Appends to the label's existing text, so with "Nivel" at 0 a label reading "Level"
		// becomes "Level 1".
		playerLevel.text = playerLevel.text + " " + (PlayerPrefs.GetInt ("Nivel") + 1).ToString ();
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			goBack();
		}

	}

	public  void activeTipsPanel()
	{
		mainController.GetComponent<AudioSource>().clip = tipSound; 
		mainController.GetComponent<AudioSource>().Play ();
		tipsPanel.SetActive (true);
		actualPanel = tipsPanel;
		StartAppWrapper.addBanner( StartAppWrapper.BannerType.AUTOMATIC, 
			StartAppWrapper.BannerPosition.TOP );  		
	}
	public  void closeTipsPanel()
	{
		tipsPanel.SetActive(false);
		trofeos.text = PlayerPrefs.GetInt ("Trofeos").ToString ();
		actualPanel = quizPanel;
		closeBanner ();
	}

	public void closeBanner()
	{
		StartAppWrapper.removeBanner( StartAppWrapper.BannerPosition.TOP );
	}


	public void activeWinPanel(string s)
	{
		winPanel.SetActive(true);
		winAnswer.text = s.ToUpper ();
	}

	public void closeWinPanel()
	{
		winPanel.SetActive (false);
	}

	public void goToTrivia()
	{
		StartAppWrapper.removeBanner( StartAppWrapper.BannerPosition.TOP );
		StartCoroutine (activeTrivia ());
		// One hint loop serves every visit to the quiz; entering again starts no other.
		if (!tipAnimating)
		{
			tipAnimating = true;
			StartCoroutine (tipAnimation ());
		}
	}

	IEnumerator activeTrivia()
	{
		// The quiz panel appears and a question loads only after this 0.3-second wait.
		yield return new WaitForSeconds (0.3f);
		quizPanel.SetActive (true);
		menuPanel.SetActive (false);
		dataManager.loadQuestion();
		actualPanel = quizPanel;
	}

	public void resetLevels()
	{
		 warningPopUp.SetActive(true);
		
	}

	public void setZeroPlayerprefs()
	{
		Debug.Log ("Restar playerprefs");
		PlayerPrefs.SetInt ("Nivel", 0);
		warningPopUp.SetActive(false);
		// Unlike Start, this replaces the whole label text, leaving " 1" after the reset.
		playerLevel.text = " " + (PlayerPrefs.GetInt ("Nivel") + 1).ToString ();

	}

	public void Ixnolio()
	{
		Debug.Log ("Restar playerprefs");
		PlayerPrefs.SetInt ("Nivel", 100);
		PlayerPrefs.SetInt ("Trofeos", 200);
	}

	public void desactiveTip(GameObject g)
	{
		g.SetActive (false);
	}


	IEnumerator tipAnimation()
	{
		yield return new WaitForSeconds(5f);
		tipButton.GetComponent<Animator>().SetBool ("Animate", true);
		yield return new WaitForSeconds(2f);
		tipButton.GetComponent<Animator>().SetBool ("Animate", false);
		// Each pass starts a fresh copy of itself, so the button animates for 2 seconds after
		// every 5 seconds of rest, with no end.
		StartCoroutine (tipAnimation());
	}

	void goBack()
	{
		// From the quiz this returns to the menu, from tips it returns to the quiz, and from the
		// menu it quits; any other value does nothing.
		if (actualPanel == quizPanel) 
		{
			actualPanel.SetActive (false);
			actualPanel = menuPanel;
			answerManager.cleanAnswer ();
			playerLevel.text = " " +( PlayerPrefs.GetInt ("Nivel")+1).ToString () ;
			menuPanel.SetActive (true);
			StartAppWrapper.addBanner( StartAppWrapper.BannerType.AUTOMATIC, 
				StartAppWrapper.BannerPosition.TOP );  
		} else if (actualPanel == tipsPanel) {
			actualPanel = quizPanel;
			tipsPanel.SetActive (false);
			StartAppWrapper.removeBanner( StartAppWrapper.BannerPosition.TOP );
		}else if (actualPanel == menuPanel) {
			Application.Quit ();
		}
			
		
		

		
	}


	/// <summary>
	/// Returns straight to the menu from the win screen and also hides the object passed in.
	/// </summary>
	public void desactiveWinPanel(GameObject g)
	{
		g.SetActive (false);
		quizPanel.SetActive (false);
		winPanel.SetActive (false);
		menuPanel.SetActive (true);
		actualPanel = menuPanel;
	}
	

}
