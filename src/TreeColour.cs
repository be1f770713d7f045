using UnityEngine;

/// <summary>
/// Tints a tree or other sorted art for winter. GameManager finds every one and calls SetColor
/// whenever the season changes.
/// </summary>
public class TreeColour : MonoBehaviour
{
    public SpriteRenderer theRenderer;

    public Color normalColour = Color.white;
    public Color winterColour = new Color(0.85f, 0.9f, 1f, 1f);

    /// <summary>
    /// Follows GameManager.isWinter as it stands when called.
    /// </summary>
    public void SetColor()
    {
        if (!theRenderer)
        {
            theRenderer = gameObject.GetComponent<SpriteRenderer>();
        }
        if (GameManager.theGameManager.isWinter)
        {
            theRenderer.color = winterColour;
        }
        else
        {
            theRenderer.color = normalColour;
        }
    }
}
