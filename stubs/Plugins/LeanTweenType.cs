// Headless stand-in for the LeanTween plug-in: LeanTweenType, the easing curves a tween can follow.
public enum LeanTweenType
{
    linear,
    easeOutCirc,
    easeSpring,
    easeOutExpo,
    easeOutCubic,
    easeInOutCirc,
    easeInOutQuad,
    easeInOutCubic,
}
