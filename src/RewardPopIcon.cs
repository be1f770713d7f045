/*
 * Shows a reward icon that pops up inside the UI canvas's horizontal layout, then flies to the
 * object tagged BAG and destroys itself. Awake finds the canvas, layout and bag and reparents the
 * icon; DoReward picks the sprite and restarts the AppearAndGo animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RewardPopIcon : MonoBehaviour
{
    public enum RewardType
    {
        STUDY,
        REPUTATION,
        SANDWICH,
        FRUIT,
        CRISPS,
        MONEY,
    }

    private Image theImage;
    public static RewardPopIcon instance;

    GameObject theBag;
    public Sprite study, sandwich, crisps, rep, fruit, cashSprite;

    Canvas theCanvas;
    RectTransform theRect;

    HorizontalLayoutGroup theLayout;

    // Use this for initialization
    void Awake()
    {
        theRect = GetComponent<RectTransform>();
        theImage = GetComponent<Image>();
        theImage.enabled = false;

        // Both lookups need objects tagged BAG and UICANVAS to exist when this icon wakes; the
        // layout is the first HorizontalLayoutGroup found under the canvas.
        theBag = GameObject.FindGameObjectWithTag("BAG");
        theCanvas = GameObject.FindGameObjectWithTag("UICANVAS").GetComponent<Canvas>();
        theLayout = theCanvas.GetComponentInChildren<HorizontalLayoutGroup>();

        // Passing false keeps the local position, rotation and scale instead of the world ones,
        // and SetAsFirstSibling places the icon first in the layout's order.
        this.transform.SetParent(theLayout.transform, false);
        this.transform.SetAsFirstSibling();
    }

    public void DoReward(RewardType theType)
    {
        switch (theType)
        {
            case RewardType.CRISPS:
                theImage.sprite = crisps;
                break;
            case RewardType.FRUIT:
                theImage.sprite = fruit;
                break;
            case RewardType.REPUTATION:
                theImage.sprite = rep;
                break;
            case RewardType.SANDWICH:
                theImage.sprite = sandwich;
                break;
            case RewardType.STUDY:
                theImage.sprite = study;
                break;
            case RewardType.MONEY:
                theImage.sprite = cashSprite;
                break;
        }

        transform.localPosition = Vector3.zero;

        StopAllCoroutines();
        StartCoroutine("AppearAndGo");
    }

    IEnumerator AppearAndGo()
    {
        // Show after 0.2 s, pop for 1.4 s, fly to the bag, pop again 1.1 s into the 1.43 s move,
        // shrink 0.6 s later and destroy 0.5 s after that, about 3.8 s in all; punch size is the
        // canvas scale divided by 1.8.
        yield return new WaitForSeconds(0.2f);

        theImage.enabled = true;

        iTween.PunchScale(this.gameObject, theCanvas.transform.localScale / 1.8f, 0.8f);
        iTween.PunchPosition(this.gameObject, Vector3.up, 1.3f);

        yield return new WaitForSeconds(1.4f);

        iTween.MoveTo(this.gameObject, theBag.transform.position, 1.43f);

        yield return new WaitForSeconds(1.1f);
        iTween.PunchScale(this.gameObject, theCanvas.transform.localScale / 1.8f, 0.4f);

        yield return new WaitForSeconds(0.6f);

        iTween.ScaleTo(this.gameObject, Vector3.zero, 0.6f);   
        yield return new WaitForSeconds(0.5f);

        Destroy(this.gameObject);
    }

}
