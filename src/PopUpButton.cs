/*
 * On a mouse click, calls the yes or no handler of the parent PopUpMessage.
 */
using UnityEngine;

public class PopUpButton : MonoBehaviour {
    public bool isYes;

    void OnMouseDown()
    {
        if(isYes)
        {
            GetComponentInParent<PopUpMessage>().yesButton();
        }
        else
        {
            GetComponentInParent<PopUpMessage>().noButton();
        }
    }
}
