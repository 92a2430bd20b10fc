using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The surname being guessed: row shows the typed letters, and each letter button types the
/// letter on its own Text.
/// </summary>
public class Answer : MonoBehaviour
{
    public string answer = "";
    public Text row;
    public List<Button> letters = new List<Button>();
    public DataManager dataManager;
    public MainController mainController;
    private string typed = "";

    public void createRows()
    {
        typed = "";
        row.text = typed.PadRight(answer.Length, '_');
    }

    /// <summary>
    /// Puts the answer's letters, shuffled among random letters a to z, one on each letter button.
    /// </summary>
    public void loadAnswer()
    {
        List<string> keys = new List<string>();
        for (int i = 0; i < letters.Count; i++)
        {
            keys.Add(i < answer.Length ? answer[i].ToString() : ((char)Random.Range('a', 'z' + 1)).ToString());
        }
        for (int i = 0; i < letters.Count; i++)
        {
            int z = Random.Range(0, keys.Count);
            letters[i].GetComponent<Text>().text = keys[z];
            keys.RemoveAt(z);
            letters[i].interactable = true;
        }
    }

    /// <summary>
    /// Once as many letters as the answer's are typed, a right answer wins and moves on, a wrong
    /// one is cleared.
    /// </summary>
    public void addLetter(Button b)
    {
        typed += b.GetComponent<Text>().text;
        b.interactable = false;
        row.text = typed.PadRight(answer.Length, '_');
        if (typed.Length == answer.Length)
        {
            if (typed == answer)
            {
                mainController.activeWinPanel(answer);
                nextLevel();
            }
            else
            {
                cleanAnswer();
            }
        }
    }

    public void cleanAnswer()
    {
        createRows();
        for (int i = 0; i < letters.Count; i++)
        {
            letters[i].interactable = true;
        }
    }

    /// <summary>
    /// The tips are paid once per player, so their flags are cleared for the next one.
    /// </summary>
    public void nextLevel()
    {
        PlayerPrefs.SetInt("Nivel", PlayerPrefs.GetInt("Nivel") + 1);
        PlayerPrefs.SetString("NameTip", "false");
        PlayerPrefs.SetString("NationalityTip", "false");
        PlayerPrefs.SetString("PositionTip", "false");
        dataManager.loadQuestion();
    }
}
