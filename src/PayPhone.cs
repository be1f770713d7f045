/*
 * A clickable pay phone that may hold loose change for the player. On Start it rolls its change
 * and adds itself to the game manager's list of phones. A click that no building, popup or pause
 * blocks waits until the player is within the collider radius, then passes this phone to the
 * shared pay phone menu, where RemoveChange pays out and empties it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PayPhone : MonoBehaviour
{
    public float currentChangeAmount;

    void Start()
    {
        SetRandomChange();
        GameManager.theGameManager.thePayPhones.Add(this);
    }

    public void SetRandomChange()
    {
        currentChangeAmount = Random.Range(0.0f, 1.0f);

        // Integer Range gives 0 to 9, so six values in ten empty the phone; otherwise it keeps an
        // amount between 0 and 1.
        if (Random.Range(0, 10) <= 5)
        {
            currentChangeAmount = 0.0f;
        }
    }

    public void OnMouseDown()
    {
        if (GameManager.theGameManager.IsInBuilding() || !Tramp.theTramp.canMove || Popup.isShowing || PauseMenu.isShowing)
        {
            return;
        }

        MusicManager.theMusicManager.BigClick();

        // Cancels the wait from any earlier click, so repeated clicks open the menu only once.
        StopAllCoroutines();
        StartCoroutine("Wait");
    }

    IEnumerator Wait()
    {
        while (Vector3.Distance(Tramp.theTramp.transform.position, this.transform.position) > gameObject.GetComponent<CircleCollider2D>().radius)
        {
            yield return null;
        }

        OpenMenu();
    }

    private void OpenMenu()
    {
        // Assigned before the menu is activated, so the menu already knows which phone it is
        // serving.
        PayphoneMenu.instance.currentPayphone = this;
        PayphoneMenu.instance.gameObject.SetActive(true);
    }

    public void RemoveChange()
    {
        if (currentChangeAmount > 0.0f)
        {
            // F2 shows two decimals, so 0.456 appears as 0.46.
            FloatingTextManager.instance.CreateFloatingText("+ £" + currentChangeAmount.ToString("F2"), Tramp.theTramp.transform.position);
            Tramp.theTramp.giveCash(this.currentChangeAmount);
            MusicManager.theMusicManager.Click();
        }
        else
        {
            MusicManager.theMusicManager.NegClick();
            Tramp.theTramp.saySomething("这儿啥也没有……");
        }
        
        // Zeroed on both paths, so a second call gives the empty-phone response.
        currentChangeAmount = 0;
    }
}
