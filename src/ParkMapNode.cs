/*
 * A park map node that stores travel times to its connected nodes and answers whether the player
 * can move to them. Awake turns the two parallel inspector arrays into a lookup, and TimeToNode
 * and CanTravelTo both read it. Blocking depends on ParkMapManager's current mystery mode, which
 * PathBlockedByMystery reads on every call. Hover and click go to ParkMapManager unless this node
 * is the current one, and TurnOff/TurnOn swap the node image between two colours.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ParkMapNode : MonoBehaviour
{
	public MapIDs mapType;
	public ParkMapNode[] nodeConnections;
	public int[] minutesToTravel;
	public List<ParkMapNode> nearNodes = new List<ParkMapNode>();
	public Color offColour;
	private Dictionary<ParkMapNode, int> connections;
	public Image nodeImage;
	public Color originalColour;

	void Awake()
	{
		connections = new Dictionary<ParkMapNode, int>();

		// Entry i of nodeConnections pairs with entry i of minutesToTravel. A repeated node makes
		// Dictionary.Add throw, and a shorter minutesToTravel array throws an index error.
		for (int i = 0; i < nodeConnections.Length; i++)
		{
			connections.Add(nodeConnections[i], minutesToTravel[i]);
		}
	}

	public int TimeToNode(ParkMapNode targetNode)
	{
		int result;
		// A node that is not connected returns -1 whatever the perks are.
		if (connections.TryGetValue(targetNode, out result))
		{
			int hikerModifier = 0;
			if (GameManager.theGameManager.HasPerk(GameManager.thePerks.HIKER))
			{
				// With HIKER, a 30-minute link takes 30 + (-10) = 20 minutes.
				hikerModifier = -10;
			}

			return result + hikerModifier;
		}
		return -1;
	}

	public bool CanTravelTo(ParkMapNode targetNode)
	{
		bool result = false;

		// The target must be a direct connection and also not blocked by the current mystery mode.
		if (connections.ContainsKey(targetNode))
		{
			if (!PathBlockedByMystery(targetNode))
			{
				result = true;
			}
		}

		return result;
	}

	public void OnHover()
	{
		if (ParkMapManager.instance.currentNode != this)
		{
			ParkMapManager.instance.ShowNodeInfo(this);
		}
	}

	public void OnMouseExit()
	{
		ParkMapManager.instance.HideInfo();
	}

	public void OnClick()
	{
		if (ParkMapManager.instance.currentNode != this)
		{
			MusicManager.theMusicManager.BigClick();

			ParkMapManager.instance.TravelToNode(this);
		}
	}

	public void TurnOff()
	{
		nodeImage.color = offColour;
	}

	public void TurnOn()
	{
		nodeImage.color = originalColour;
	}

	/// <summary>
	/// Each active mode blocks one path in both directions: BRIDGE to CAMP, BRIDGE to PICNIC or
	/// BRIDGE to EXIT. NONE and any other mode block nothing.
	/// </summary>
	private bool PathBlockedByMystery(ParkMapNode targetNode)
	{
		MysteryNodeModes mystMode = ParkMapManager.instance.currentMysteryNodeMode;

		switch (mystMode)
		{
			case MysteryNodeModes.NONE:
				{
					return false;
				}
			case MysteryNodeModes.TOP_ACTIVE:
				{
					// Because && binds tighter than ||, this tests the BRIDGE–CAMP pair in either
					// direction. The two cases below follow the same pattern.
					if (mapType == MapIDs.BRIDGE && targetNode.mapType == MapIDs.CAMP || mapType == MapIDs.CAMP && targetNode.mapType == MapIDs.BRIDGE)
					{
						return true;
					}
				}
				break;
			case MysteryNodeModes.MID_ACTIVE:
				{
					if (mapType == MapIDs.BRIDGE && targetNode.mapType == MapIDs.PICNIC || mapType == MapIDs.PICNIC && targetNode.mapType == MapIDs.BRIDGE)
					{
						return true;
					}
				}
				break;
			case MysteryNodeModes.BOT_ACTIVE:
				{
					if (mapType == MapIDs.BRIDGE && targetNode.mapType == MapIDs.EXIT || mapType == MapIDs.EXIT && targetNode.mapType == MapIDs.BRIDGE)
					{
						return true;
					}
				}
				break;
		}

		return false;
	}

	/// <summary>
	/// This walks nearNodes, not the connections dictionary, and only greys nodes out. Nothing here
	/// turns them back on.
	/// </summary>
	public void TurnOffBlockedConnections()
	{
		for (int i = 0; i < nearNodes.Count; i++)
		{
			if (PathBlockedByMystery(nearNodes[i]))
			{
				nearNodes[i].TurnOff();
			}
		}
	}
}
