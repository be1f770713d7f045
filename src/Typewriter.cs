using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Types lines into a Text letter by letter. Advance (see AdvanceOnKeypressOrMouseInput) shows
/// the rest of the current line at once, or moves on to the next line once it is shown.
/// </summary>
public class Typewriter : MonoBehaviour
{
    public Text theText;
    // With no lines set, the Text's own text is typed as a single line.
    public string[] lines;
    public float lettersPerSecond = 30f;

    int currentLine;
    float lettersShown;

    void Start()
    {
        if (!theText)
        {
            theText = GetComponent<Text>();
        }
        if (lines == null || lines.Length == 0)
        {
            lines = new string[] { theText.text };
        }
        currentLine = 0;
        lettersShown = 0;
        theText.text = string.Empty;
    }

    void Update()
    {
        string line = lines[currentLine];
        if (lettersShown >= line.Length)
        {
            return;
        }
        lettersShown = Mathf.Min(lettersShown + Time.deltaTime * lettersPerSecond, line.Length);
        theText.text = line.Substring(0, (int)lettersShown);
    }

    public void Advance()
    {
        string line = lines[currentLine];
        if (lettersShown < line.Length)
        {
            lettersShown = line.Length;
            theText.text = line;
        }
        else if (currentLine < lines.Length - 1)
        {
            currentLine++;
            lettersShown = 0;
            theText.text = string.Empty;
        }
    }
}
