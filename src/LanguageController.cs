/*
 * Loads each language's word list from the "Idiomas" JSON resource and writes one language into
 * the UI Text list by position, so word z goes to words[z]. Start picks index 0 when "Idioma" is
 * "Espanol" and index 1 otherwise, including when the key is unset. loadLanguage(i) saves the
 * choice and applies it at once.
 */
using UnityEngine;
using UnityEngine.UI;
using Boomlagoon.JSON;
using System.Collections;
using System.Collections.Generic;


public class LanguageController : MonoBehaviour
{
    public Text text;
    public List<Text> words;
    private List<Language> languages = new List<Language>();

	void Start ()
    {
        StartCoroutine(LoadLanguage());
        if(PlayerPrefs.GetString("Idioma") == "Espanol")
        {
            StartCoroutine(loadDefaultLanguage(0));
        }else if(PlayerPrefs.GetString("Idioma") == "Ingles")
        {
            StartCoroutine(loadDefaultLanguage(1));
        }else
        {
            StartCoroutine(loadDefaultLanguage(1));
        }
    }

    // Update is called once per frame
    void Update ()
    {
	
	}

    private IEnumerator LoadLanguage()
    {
        Debug.Log("loading file");
        TextAsset file = Resources.Load<TextAsset>("Idiomas");
        // Resources.Load is synchronous, so this yield only defers parsing by one frame;
        // loadDefaultLanguage waits 0.1 seconds before it reads languages.
        yield return file;
        Debug.Log("Loaded following JSON string" + file.text);

        var json = JSONObject.Parse(file.text);
        JSONArray ls = json.GetArray("Idiomas");
        Debug.Log("Cantidad de idiomas" + ls.Length);

        for (int i = 0; i < ls.Length; i++)
        {
            Language newLang = new Language();
            newLang.language = ls[i].Obj.GetString("Idioma");
            JSONArray palabra = ls[i].Obj.GetArray("Palabras");

            Debug.Log("CANTIDAD DE PALABRAS: " + palabra.Length);
            for (int z = 0; z < palabra.Length; z++)
            {
                // Words are stored with their JSON quotes, which are removed when written to a
                // Text.
                newLang.palabras.Add( palabra[z].ToString());
            }
            languages.Add(newLang);
        }
    }

    public void loadLanguage(int i)
    {
        if(i == 0)
        {
            PlayerPrefs.SetString("Idioma", "Espanol");
        }else if(i == 1)
        {
            PlayerPrefs.SetString("Idioma", "Ingles");
        }

        // Each language must have at least as many words as there are Text fields.
        for (int z = 0; z < words.Count; z++)
        {
            words[z].text = languages[i].palabras[z].Replace("\"", string.Empty);
        }
    }

    private IEnumerator loadDefaultLanguage(int i)
    {
        yield return new WaitForSeconds(0.1f);
        for (int z = 0; z < words.Count; z++)
        {
            words[z].text = languages[i].palabras[z].Replace("\"", string.Empty);
        }
    }
}
