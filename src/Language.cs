using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One language's name plus its UI strings, in the order of LanguageController.words.
/// </summary>
public class Language : MonoBehaviour {

    public string language;
    public List<string> palabras = new List<string>();

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
