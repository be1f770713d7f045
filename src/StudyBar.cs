/*
 * Shows the player's study value as a number and a filled bar, e.g. study 45 gives fillAmount
 * 0.45. With should true it sets up in Start and registers itself as the static StudyBar.theBar;
 * with should false it sets up earlier in Awake and does not register.
 */
using UnityEngine;
using UnityEngine.UI;

public class StudyBar : MonoBehaviour {

    RectTransform theRect;

    public static StudyBar theBar;

    Vector3 startScale;

    public Text theText;

    Image theBarImage;

    public bool should = true;

    void Start()
    {
        theBarImage = GetComponent<Image>();
        if (should)
        {
            theBar = this;
            theRect = GetComponent<RectTransform>();
            startScale = theRect.localScale;
            SetScale();
        }
    }

    void Awake()
    {
        theBarImage = GetComponent<Image>();

        if (!should)
        {
            theRect = GetComponent<RectTransform>();
            startScale = theRect.localScale;
            SetScale();
        }
    }

    public void SetScale()
    {
        if (Tramp.theTramp)
        {
            theText.text = Tramp.theTramp.study.ToString();
        }

        if (Tramp.theTramp)
        {
            theBarImage.fillAmount = Tramp.theTramp.study / 100f;
        }
    }

}
