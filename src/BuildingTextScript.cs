/*
 * Shows a speech bubble made of a Text on this object and an Image on its parent, starting both
 * transparent and fading them in or out. OnEnable shows the type's default line unless
 * SaySomething has just set a custom one, which survives one enable. Each fade start stops all
 * coroutines first, so only one fade runs at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

//This script simply handles the string setting
//and fade in and out of the Buildings' text

public class BuildingTextScript : MonoBehaviour {

	public BuildingTexts.Types theType;
    Image theBubbleImage;
    Text theText;

    /// <summary>
    /// Set by SaySomething so the next OnEnable keeps the custom text.
    /// </summary>
    bool customTextSet = false;

	void Start ()
    {
        theText = GetComponent<Text>();

        theBubbleImage = transform.parent.GetComponent<Image>();

    }

    /// <summary>
    /// OnEnable runs before Start, so the components are fetched here too.
    /// </summary>
    void OnEnable()
    {
        if(!theText)
        {
            theText = GetComponent<Text>();
        }

        if (!theBubbleImage)
        {
            theBubbleImage = transform.parent.GetComponent<Image>();
        }

        if(!customTextSet)
        {
            theText.text = BuildingTexts.GetText(theType);
        }
        customTextSet = false;

        	theText.color = Color.clear;

		        theBubbleImage.color = Color.clear;
// These three types stay invisible until SaySomething is called.
if(theType != BuildingTexts.Types.BILL &&theType != BuildingTexts.Types.MAGGIE && theType != BuildingTexts.Types.JOE)
        {
            StopAllCoroutines();
            StartCoroutine("DoFadeIn");
        }

    }

	public void TradeReaction()
	{
		string newString = "成交！";

		// The int overload returns 0 to 3, and a 3 keeps the default string.
		switch(Random.Range(0, 4))
		{
		case 0:
			newString = "谢谢！明天我可能会有些新货……";
			break;
		case 1:
			newString = "成交！明天再来看看我的货吧！";
			break;
		case 2:
			newString = "谢谢，我真的很需要这些……";
			break;
		}
		if (!theText)
		{
			theText = GetComponent<Text>();
		}
		theText.text = newString;
        SaySomething(newString);
	}

	public void SaySomething(string s)
	{
        if (!theText)
        {
            theText = GetComponent<Text>();

        }

        if(!theBubbleImage)
        {
            theBubbleImage = transform.parent.GetComponent<Image>();
        }

        theText.text = s;

        // BRIDGE never flags custom text, so its next enable restores the default line.
        if (theType != BuildingTexts.Types.BRIDGE)
        {
            customTextSet = true;
        }

        theText.color = Color.clear;

        theBubbleImage.color = Color.clear;

        StopAllCoroutines();

        StartCoroutine("DoFadeIn");

        // Stopping first keeps repeated calls from stacking punches.
        iTween.Stop(gameObject);
        iTween.PunchScale(gameObject, new Vector3(0.3f, 0.3f, 0.3f), 1.15f);
    }

    public void FadeOut()
    {
        StopAllCoroutines();
        StartCoroutine("DoFadeOut");
    }

   

    IEnumerator DoFadeIn()
    {
        // At rate 1.25 the factor reaches 1 after about 0.8 s, and lerping from the current colour
        // makes the fade ease out.
        yield return new WaitForSeconds(0.25f);

        float lerpTime = 1.25f;
        float currentLerpTime = 0;

        while (currentLerpTime < 1)
        {
            theBubbleImage.color = Color.Lerp(theBubbleImage.color, Color.white, currentLerpTime);
            theText.color = Color.Lerp(theText.color, Color.black, currentLerpTime);
            
            yield return null;

            currentLerpTime += Time.deltaTime * lerpTime;
        }

    }

    IEnumerator DoFadeOut()
    {
        // At rate 2 this ends after about 0.5 s.
        float lerpTime = 2f;
        float currentLerpTime = 0;

        while (currentLerpTime < 1)
        {
            theBubbleImage.color = Color.Lerp(theBubbleImage.color, Color.clear, currentLerpTime);
            theText.color = Color.Lerp(theText.color, Color.clear, currentLerpTime);
            yield return null;
            currentLerpTime += Time.deltaTime * lerpTime;
        }
    }

}
