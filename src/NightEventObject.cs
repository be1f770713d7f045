using UnityEngine;

/// <summary>
/// One night event, an asset the scene holds in arrays; its name is the save key of the repeat
/// history and its identifier the key of a finished story event.
/// </summary>
public class NightEventObject : ScriptableObject {

    /// <summary>
    /// Inclusive index ranges into theTexts: 1 and 2 are the yes outcomes (YES1A, YES1B), 3 and 4
    /// the no outcomes.
    /// </summary>
    public const int yesTextSelection = 1, YesTextSelection2 = 2, NoTextSelection = 3, NoTextSelection2 = 4;

    public string identifier;
    /// <summary>
    /// [0] opening text, [1]-[2] yes outcomes, [3]-[4] no outcomes, [5] the second yes.
    /// </summary>
    public string[] theTexts;
    public string yesButtonText;
    public string noButtonText;
    public NightEventReward[] rewards;
    public NightEventReward[] yes1RewardsA;
    public NightEventReward[] yes1RewardsB;
    public NightEventReward[] yes2Rewards;
    public NightEventReward[] noRewards;
    public NightEventTypes theType;
    public MaladyTypes maladyReward;
    public bool isMuggingEvent;
    public BusManager.destinations sendToBuilding;
    public NightEventRequirements[] theRequirements;
    public bool requiresGender;
    public GENDERS requiredGender;
    public bool onlyShowInWomenShelter;
    public bool canShowInWomenShelter;
    public bool indoorsOnly;
    public bool outdoorsOnly;

}
