using UnityEngine;

/// <summary>
/// One trade offer at the bridge or the camp: what the player gives and what they get.
/// </summary>
public struct TradeDetails {

    public ITEM_TYPES getItem;
    public int getItemCount;
    public ITEM_TYPES giveItem;
    public int giveItemCount;

}
