/*
 * Kinds of effect a night event reward can apply.
 */
using UnityEngine;

public enum NightRewardTypes
{
    /// <summary>
    /// Each trailing comment gives the member's implicit value; with no explicit initializers,
    /// those numbers hold only while the order stays unchanged.
    /// </summary>
    Happiness, //0
    Hunger, //1
    Hygiene, //2
    Cash, //3
    Crime, //4
    HomelessRep, //5
    Item, //6
    Perk, //7
    Sick, //8
    Maggie_standing, //9
    Bill_standing, //10
    Joe_standing, //11  
    Dog_hunger, //12
    RandomPermItem, //13
    RandomUseItem, //14
    RemoveRandomPerm, //15
    AddictionCounselling, //16 
    MaggiePromiseMade, //17
    JoeConvincedNoAlc, //18
    Warming, //19
    StreetPerkPoints, //20
    CrimePerkPoints, //21
    SurvivalPerkPoints, //22
    Malady, //23
    SentToBuilding, //24
    ResidencyLost, //25
    ResidencyProgress, //26
    Laundry, //27
    MaggieMet, //28
    JoeMet, //29
    BillMet, //30
    RandomDrinkItem, //31
    HadASmoke, //32
    HadADrink, //33
    HadDrugs, //34
    Pest,   //35
    BuskingPerkPoints, //36
    GetDog  //37
}
