/*
 * Runs the park map: a marker walks between linked ParkMapNode objects, the game clock advances by
 * each leg's travel time, and arriving at a node opens that node's menu or event. Only one walk
 * runs at a time, guarded by isMoving. OpenMap and CloseMap fade the map's canvas group and stop
 * each other's coroutine. A full close deactivates this object, so OnEnable runs on the next open
 * and puts the marker back on startNode. The Bridge, Camp and Picnic menus are entered through
 * EnterBuilding, which fades in the chosen menu's canvas group.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ParkMapManager : MonoBehaviour
{

    /// <summary>
    /// Set true as soon as a fade-in starts, and set false partway through a fade-out.
    /// </summary>
    public static bool isShowing;

    public static ParkMapManager instance;


    public GameObject mapMarker;


    public AudioClip walkClip;


    public ParkMapNode startNode;


    public ParkMapNode topMysteryNode;

    public List<ParkMapNode> nodes = new List<ParkMapNode>();

    public ParkMapNode midMysteryNode;

    public ParkMapNode botMysteryNode;

    public ParkMapNode currentNode;


    private ParkMapNode currentTargetNode;


    public bool isMoving;

    public MysteryNodeModes currentMysteryNodeMode = MysteryNodeModes.NONE;


    public GameObject useButtonObject;

    public GameObject infoObject;


    public Text useButtonText;


    public Text infoText;

    public CanvasGroup theCanvasGroup;

    public CanvasGroup bridgeCanvasGroup;

    public CanvasGroup campCanvasGroup;

    public CanvasGroup picnicCanvasGroup;

    public BridgeMenu theBridgeMenu;

    public CampMenu theCampMenu;

    public PicnicMenu thePicnicMenu;

    /// <summary>
    /// Runs each time the object becomes active. The order matters: every node except the current
    /// one is turned off first, and only then are the start node's connections turned on, so that
    /// exactly the reachable neighbours end up lit.
    /// </summary>
    private void OnEnable()
    {
        topMysteryNode.gameObject.SetActive(value: false);
        midMysteryNode.gameObject.SetActive(value: false);
        botMysteryNode.gameObject.SetActive(value: false);
        currentNode = startNode;
        mapMarker.transform.position = currentNode.transform.position;
        for (var i = 0; i < nodes.Count; i++)
        {
            if (nodes[i] != currentNode)
            {
                nodes[i].TurnOff();
            }
        }
        for (var j = 0; j < currentNode.nodeConnections.Length; j++)
        {
            currentNode.nodeConnections[j].TurnOn();
        }
        ConfigureButton();
        // Assigned here rather than in Awake, so it points at this object once it is active.
        instance = this;
        isMoving = false;
    }

    /// <summary>
    /// Uses a roll from 0 to 99. A roll of 0–19 shows the top node (20%), 20–39 the middle node
    /// (20%), 40–79 the bottom node (40%), and 80–99 shows none (20%). For example, a roll of 57
    /// fails the first two tests and activates the bottom node. All three nodes are hidden first,
    /// so at most one is ever shown.
    /// </summary>
    public void SetupMysteryPosition()
    {
        var roll = Random.Range(0, 100);
        botMysteryNode.gameObject.SetActive(value: false);
        topMysteryNode.gameObject.SetActive(value: false);
        midMysteryNode.gameObject.SetActive(value: false);
        if (roll < 20)
        {
            topMysteryNode.gameObject.SetActive(value: true);
            iTween.PunchScale(topMysteryNode.gameObject, new Vector3(1.05f, 1.05f, 1.05f), 0.9f);
            currentMysteryNodeMode = MysteryNodeModes.TOP_ACTIVE;
        }
        else if (roll < 40)
        {
            midMysteryNode.gameObject.SetActive(value: true);
            iTween.PunchScale(midMysteryNode.gameObject, new Vector3(1.05f, 1.05f, 1.05f), 0.9f);
            currentMysteryNodeMode = MysteryNodeModes.MID_ACTIVE;
        }
        else if (roll < 80)
        {
            botMysteryNode.gameObject.SetActive(value: true);
            iTween.PunchScale(botMysteryNode.gameObject, new Vector3(1.05f, 1.05f, 1.05f), 0.9f);
            currentMysteryNodeMode = MysteryNodeModes.BOT_ACTIVE;
        }
        else
        {
            currentMysteryNodeMode = MysteryNodeModes.NONE;
        }
    }

    public void TravelToNode(ParkMapNode targetNode)
    {
        // A refused move and a move made while already walking both return quietly, without
        // touching the clock.
        if (!currentNode.CanTravelTo(targetNode))
        {
            return;
        }
        if (isMoving)
        {
            return;
        }
        currentTargetNode = targetNode;
        // Stopped by name because it was started by name; stopping by name only affects coroutines
        // that were started with a string.
        StopCoroutine("DoTravel");
        // If targetNode is not found among the connections, minutes stays 0 and DoTravel divides by
        // zero minutes.
        var minutes = 0f;
        for (var i = 0; i < currentNode.nodeConnections.Length; i++)
        {
            if (currentNode.nodeConnections[i] == targetNode)
            {
                minutes = currentNode.TimeToNode(targetNode);
            }
        }
        StartCoroutine("DoTravel", minutes);
        // The clock is given the minutes cut down to a whole number, so 12.7 minutes waits 12,
        // while the walk animation uses the full float.
        TimeManager.theTimeManager.WaitForMinutes((int)minutes);
    }

    /// <summary>
    /// The walk takes about minutes ÷ 5 seconds; for example, a 10-minute leg advances lerpVal by
    /// 0.5 per second and so lasts about 2 seconds. currentNode stays the old node until the walk
    /// ends, so a call to TravelToNode during the walk is checked against the starting node.
    /// </summary>
    private IEnumerator DoTravel(float minutes)
    {
        isMoving = true;
        useButtonObject.SetActive(value: false);
        // During the walk, every node except the destination is turned off, so no other target
        // lights up mid-walk.
        for (var j = 0; j < nodes.Count; j++)
        {
            if (nodes[j] != currentTargetNode)
            {
                nodes[j].TurnOff();
            }
        }
        MusicManager.theMusicManager.StartLoopingSFX(walkClip, 1f);
        var startPos = currentNode.transform.position;
        var lerpVal = 0f;
        while (lerpVal < 1f)
        {
            mapMarker.transform.position = Vector3.Lerp(startPos, currentTargetNode.transform.position, lerpVal);
            lerpVal += Time.deltaTime * 5f / minutes;
            yield return null;
        }
        // Snaps the marker onto the destination because the loop exits on the frame lerpVal passes
        // 1, before the marker has been drawn exactly at the target.
        mapMarker.transform.position = currentTargetNode.transform.position;
        MusicManager.theMusicManager.StopLoopingAudio();
        TimeManager.theTimeManager.StopWaitingAndSpeedUp();
        if (currentTargetNode.mapType != MapIDs.MYSTERY)
        {
            useButtonObject.SetActive(value: true);
        }
        currentNode = currentTargetNode;
        // The connections are turned on before TurnOffBlockedConnections runs, so blocked links
        // end up off even though they were just turned on.
        for (var i = 0; i < currentNode.nodeConnections.Length; i++)
        {
            currentNode.nodeConnections[i].TurnOn();
        }
        currentNode.TurnOffBlockedConnections();
        ConfigureButton();
        // The arrival handlers run before isMoving is cleared, so TravelToNode still refuses a new
        // move while they run.
        switch (currentNode.mapType)
        {
            case MapIDs.PICNIC:
                PicnicMenu.instance.SetupPicnic();
                break;
            case MapIDs.CAMP:
                CampMenu.instance.Setup();
                break;
            case MapIDs.BRIDGE:
                BridgeMenu.instance.Setup();
                break;
            case MapIDs.MYSTERY:
                MysteryParkEvent.instance.CreateEvent();
                break;
        }
        isMoving = false;
    }

    public void ShowNodeInfo(ParkMapNode theNode)
    {
        // A negative time from TimeToNode leaves the info panel in whatever state it was already
        // in; otherwise a time of 15 displays as "15M".
        if (currentNode.TimeToNode(theNode) < 0)
        {
            return;
        }
        infoObject.SetActive(value: true);
        infoText.text = $"{currentNode.TimeToNode(theNode)}M";
    }

    public void HideInfo()
    {
        infoObject.SetActive(value: false);
    }

    /// <summary>
    /// Both fades are stopped first so an interrupted close cannot keep pulling the alpha down
    /// while the open fade runs.
    /// </summary>
    public void OpenMap()
    {
        StopCoroutine("DoMapClose");
        StopCoroutine("DoMapOpen");
        StartCoroutine("DoMapOpen");
        isShowing = true;
        MusicManager.theMusicManager.SwitchAmbience(AMBIENCE_TYPES.PARK);
    }

    public void CloseMap()
    {
        StopCoroutine("DoMapClose");
        StopCoroutine("DoMapOpen");
        StartCoroutine("DoMapClose");
        MusicManager.theMusicManager.SwitchAmbience(AMBIENCE_TYPES.STREET);
    }

    private void ConfigureButton()
    {
        var mapID = currentNode.mapType;
        if (mapID != MapIDs.EXIT)
        {
            useButtonText.text = "\u8fdb\u5165"; /// Enter
        }
        else
        {
            useButtonText.text = "\u79bb\u5f00"; /// Leave
        }
    }

    /// <summary>
    /// The exit node closes the map; any other node type is passed to EnterBuilding, which has no
    /// branch for mystery nodes.
    /// </summary>
    public void ButtonClick()
    {
        MusicManager.theMusicManager.BigClick();
        var mapID = currentNode.mapType;
        if (mapID != MapIDs.EXIT)
        {
            EnterBuilding(currentNode.mapType);
        }
        else
        {
            CloseMap();
        }
    }

    /// <summary>
    /// Each frame the alpha is lerped from its current value toward 1 using a growing t, which
    /// gives an ease-out; lerpVal reaches 1 after about 0.5 s. The mystery node is rolled, and
    /// input is enabled, only after the fade finishes.
    /// </summary>
    private IEnumerator DoMapOpen()
    {
        var lerpVal = 0f;
        while (lerpVal < 1f)
        {
            theCanvasGroup.alpha = Mathf.Lerp(theCanvasGroup.alpha, 1f, lerpVal);
            lerpVal += Time.deltaTime * 2f;
            yield return null;
        }
        SetupMysteryPosition();
        theCanvasGroup.interactable = true;
        theCanvasGroup.blocksRaycasts = true;
    }

    /// <summary>
    /// Input is disabled before the fade starts so no clicks get through while the map is
    /// disappearing. Deactivating the object at the end also ends this coroutine and means OnEnable
    /// will reset the map on the next open.
    /// </summary>
    private IEnumerator DoMapClose()
    {
        theCanvasGroup.interactable = false;
        theCanvasGroup.blocksRaycasts = false;
        var lerpVal = 0f;
        while (lerpVal < 1f)
        {
            if (lerpVal > 0.6f)
            {
                isShowing = false;
            }
            theCanvasGroup.alpha = Mathf.Lerp(theCanvasGroup.alpha, 0f, lerpVal);
            lerpVal += Time.deltaTime * 2f;
            yield return null;
        }
        theCanvasGroup.alpha = 0f;
        MusicManager.theMusicManager.StopLoopingAudio();
        // Closing the map also clears every sub-menu's showing flag and lets the player move
        // again.
        BridgeMenu.isShowing = false;
        PicnicMenu.isShowing = false;
        CampMenu.isShowing = false;
        Tramp.theTramp.canMove = true;
        ParkMenu.instance.leaveButton();
        gameObject.SetActive(value: false);
    }

    public void EnterBuilding(MapIDs theMapID)
    {
        StopCoroutine("FadeInMenu");
        StartCoroutine("FadeInMenu", theMapID);
        switch (theMapID)
        {
            case MapIDs.BRIDGE:
                theBridgeMenu.Activate();
                break;
            case MapIDs.CAMP:
                theCampMenu.Activate();
                break;
            case MapIDs.PICNIC:
                thePicnicMenu.Activate();
                break;
        }
    }

    private IEnumerator FadeInMenu(MapIDs theMenu)
    {
        // Starts with the bridge group as a default, so any map ID other than camp or picnic fades
        // the bridge panel.
        CanvasGroup toFade = bridgeCanvasGroup;
        switch (theMenu)
        {
            case MapIDs.BRIDGE:
                toFade = bridgeCanvasGroup;
                theBridgeMenu.StopAllCoroutines();
                break;
            case MapIDs.CAMP:
                toFade = campCanvasGroup;
                theCampMenu.StopAllCoroutines();
                break;
            case MapIDs.PICNIC:
                toFade = picnicCanvasGroup;
                thePicnicMenu.StopAllCoroutines();
                break;
        }
        var lerpVal = 0f;
        while (lerpVal < 1f)
        {
            toFade.alpha = Mathf.Lerp(toFade.alpha, 1f, lerpVal);
            // At a rate of 0.35 per second the fade lasts about 2.9 s, and the panel only takes
            // input once it is done.
            lerpVal += Time.deltaTime * 0.35f;
            yield return null;
        }
        toFade.interactable = true;
        toFade.blocksRaycasts = true;
    }
}
