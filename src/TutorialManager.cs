/*
 * Runs the tutorial character on a fresh save. Clicking it opens either the tutorial popup or the
 * start-bonus popup, and the start bonus also resets and saves the previous-days count.
 * PlayTutorial, NoTutorial and YesTutorial each show a speech bubble above the character, and the
 * wording depends on whether the start bonus is active. Hovering swaps the cursor while the tramp
 * can move and the pause menu is closed. The fade coroutines change the TimeManager warning text,
 * which Start takes over as this object's text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    Text theTutorialText;
    int tutorialProgress = 0;

    public static TutorialManager instance;

    public MessageBubble theBubble;

    public Texture2D cursorTexture;

    void Start()
    {
        instance = this;
        // Shares the warning text with TimeManager, so the fades below recolour that text.
        theTutorialText = TimeManager.theTimeManager.warningText;

        // Only a fresh save keeps the character active, so the handlers below never run in a
        // loaded game.
        if (!GameManager.theGameManager.isFreshSave)
            gameObject.SetActive(false);
    }

    public void PlayTutorial()
    {
        // Places the bubble 2 units above the character and 10 units lower on z; NoTutorial and
        // YesTutorial keep the z unchanged.
        Vector3 spawnPostion = new Vector3(transform.position.x, transform.position.y + 2, transform.position.z - 10);

        if(ProgressionManager.instance.StartBonusActive())
        {
            MessageBubbleManager.instance.SaySomething("喂，让我帮你一把吧……", spawnPostion, false, false, false, gameObject);
        }
        else
        {
            MessageBubbleManager.instance.SaySomething("喂，你新来的吗?", spawnPostion, false, false, false, gameObject);
        }

        
        
    }

    private void OnMouseEnter()
    {
        if (Tramp.theTramp.canMove && !PauseMenu.isShowing)
        {
            // The hotspot is a third of the texture size, for example (16,16) for a 48 by 48
            // texture. The Linux player uses Auto mode and other platforms force a software
            // cursor.
            if (Application.platform == RuntimePlatform.LinuxPlayer)
                Cursor.SetCursor(cursorTexture, new Vector2(cursorTexture.width / 3, cursorTexture.height / 3), CursorMode.Auto);
            else
                Cursor.SetCursor(cursorTexture, new Vector2(cursorTexture.width / 3, cursorTexture.height / 3), CursorMode.ForceSoftware);
        }
    }

    private void OnMouseExit()
    {
        if (Tramp.theTramp.canMove && !PauseMenu.isShowing)
        {
            // Both branches restore the default cursor in the same way.
            if (Application.platform == RuntimePlatform.LinuxPlayer)
                Cursor.SetCursor(null, Vector2.zero, CursorMode.ForceSoftware);
            else
                Cursor.SetCursor(null, Vector2.zero, CursorMode.ForceSoftware);

        }
    }

    private void OnMouseDown()
    {
        if (Tramp.theTramp.canMove && !Popup.isShowing)
        {
            // The tutorial popup is shown if the start bonus has already been used or is not
            // active; otherwise the start-bonus popup is shown.
            if (GameManager.theGameManager.startBonusDone || !ProgressionManager.instance.StartBonusActive())
            {
                Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.TUTORIAL, string.Empty, null, PERK_TYPES.BEGGING, 0f);
            }
            else
            {
                Popup.thePopup.ShowPopup(Popup.POPUP_TYPES.START_BONUS, string.Empty, null, PERK_TYPES.BEGGING, 0f);
                // The previous-days count is cleared and saved as soon as the start-bonus popup
                // opens.
                ProgressionManager.instance.daysSurvivedPreviously = 0;
                ProgressionManager.instance.SaveData();
            }
        }
    }

    public void NoTutorial()
    {
        Vector3 spawnPostion = new Vector3(transform.position.x, transform.position.y + 2, transform.position.z);

        if(!ProgressionManager.instance.StartBonusActive())
        {
            MessageBubbleManager.instance.SaySomething("好了，祝你顺利度过寒冬……", spawnPostion, false, false, false, gameObject);
        }
        else
        {
            MessageBubbleManager.instance.SaySomething("随你便……", spawnPostion, false, false, false, gameObject);
        }

    }

    public void YesTutorial()
    {
        Vector3 spawnPostion = new Vector3(transform.position.x, transform.position.y + 2, transform.position.z);

        if (!ProgressionManager.instance.StartBonusActive())
        {
            MessageBubbleManager.instance.SaySomething("希望你能顺利度过寒冬……", spawnPostion, false, false, false, gameObject);
        }
        else
        {
            MessageBubbleManager.instance.SaySomething("注意安全。", spawnPostion, false, false, false, gameObject);
        }
    }

    IEnumerator TextFadeIn()
    {
        float delay = 0.0f;

        while (delay < 1)
        {
            // Lerps from the current colour, so each frame closes part of the remaining gap. delay
            // reaches 1 after about one second, and the loop ends without setting the exact target
            // colour.
            theTutorialText.color = Color.Lerp(theTutorialText.color, Color.white, delay);

            yield return null;
            delay = delay + Time.deltaTime * 1;
        }
    }

    IEnumerator TextFadeOut()
    {
        float delay = 0.0f;

        while (delay < 1)
        {
            theTutorialText.color = Color.Lerp(theTutorialText.color, Color.clear, delay);

            yield return null;
            delay = delay + Time.deltaTime * 1;
        }
    }
}
