/*
 * Loads an ad at start and quits on Escape unless the ad wrapper handles it.
 */
using UnityEngine;
using StartApp;

public class StartAppBackPlugin : MonoBehaviour {


	void Start ()
	{

		StartAppWrapper.loadAd();

	}

	void Update ()
	{
		if( Input.GetKeyUp( KeyCode.Escape ) && !StartAppWrapper.onBackPressed( gameObject.name ) )
		{
			exit();
		}
	}

	void exit() 
	{
		Application.Quit();
	}

}
