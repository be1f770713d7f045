using UnityEngine;

/// <summary>
/// Animated street decoration. GameManager turns all of them off while the tramp is in a building
/// and on again afterwards, to save draw calls.
/// </summary>
public class AnimatedDecor : MonoBehaviour
{
    public Animator theAnimator;

    void Start()
    {
        if (!theAnimator)
        {
            theAnimator = GetComponent<Animator>();
        }
        // GameManager.allAnimatedDecor is filled only here; createLevelData clears it before the
        // new street is placed.
        if (GameManager.theGameManager)
        {
            GameManager.theGameManager.allAnimatedDecor.Add(this);
        }
    }

    public void TurnOn()
    {
        theAnimator.enabled = true;
    }

    public void TurnOff()
    {
        theAnimator.enabled = false;
    }
}
