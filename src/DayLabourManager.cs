/*
 * Runs a day-labour encounter. The player waits, a truck arrives with a random job offer, and the
 * player can accept, decline, ask for more or offer to work for less, while a waiting competitor
 * may undercut the wage. StartWaiting shows the canvas and starts WaitForWork, which advances the
 * clock, brings the truck in, builds the offer with CreateJob and slides the panel in. The buttons
 * and DoBargain share waitingForBargainResponse, bargainDone and isWorking to decide whether a
 * bargaining round runs. Accepting leads to DoJob, which hides the tramp, advances the clock by
 * the job's hours and ends in JobFinished, which rolls the risk and shows a popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class DayLabourManager : MonoBehaviour
{
	/// <summary>
	/// Static so other code can check it without a reference. It is set while the panel is up and
	/// cleared when the panel fades, when StopWaiting or JobFinished runs, or when this component
	/// is disabled.
	/// </summary>
	public static bool isShowing;
	public RectTransform thePanel;
	public Text descriptionText;
	public Text jobTypeText;
	public Text wagesText;
	public Text successChanceText;
	public Text riskText;
	public MessageBubble theMessageBubble;
	public GameObject moreButtonObject;
	public GameObject lessButtonObject;
	public GameObject noButtonObject;
	public GameObject yesButtonObject;

	static bool firstShown;
	/// <summary>
	/// True while DoBargain waits for the player's reply. AskForMoreButton and DoItForLessButton
	/// clear it, which releases DoBargain's waiting loop.
	/// </summary>
	bool waitingForBargainResponse;
	public static int CLOSED_HOUR = 14;
	public enum JOB_TYPES
	{
		HOUSEKEEPING,
		ODD_JOBS,
		FACTORY_WORK
	}

	public enum COMPETITORS
	{
		NO_ONE,
		MAGGIE,
		JOE,
		BILL,
		RANDOM
	}


	public enum LABOUR_EVENTS
	{
		NO_PAY,
		INJURY,
		ABUSE
	}
		
	/// <summary>
	/// Assigned in Awake, so the last manager to wake is the one reachable here.
	/// </summary>
	public static DayLabourManager instance;

	void Awake()
	{
		instance = this;
	}

	public CanvasGroup theCanvasGroup;
	public DayLabourJob currentJob;
	public GameObject truck;
	public GameObject stopWaitingButton;
	public DayLabourBillboard currentBillboard;
	int timesHaggled;

	/// <summary>
	/// Only the first entry acts as the rival bidder. SendCompetitorAway empties the list.
	/// </summary>
	public List<OtherTramp> currentCompetitors = new List<OtherTramp> ();

	/// <summary>
	/// Set when work starts, so the truck's return trip in BringInTruck skips the greeting.
	/// </summary>
	bool jobDone;
	/// <summary>
	/// Set after the player wins a bargain, so the following TakeJobButton call goes straight to
	/// work instead of rolling for another bargain.
	/// </summary>
	bool bargainDone;
	/// <summary>
	/// Blocks every offer button while the job runs.
	/// </summary>
	bool isWorking;

	public void CreateJob()
    {
    	var y = new DayLabourJob ();

        // Below 0.3 gives housekeeping (30%), 0.3 to 0.65 gives odd jobs (35%), and the rest gives
        // factory work (35%).
        float rand = Random.value;
        if (rand < 0.3f)
        {
        	y.jobType = DayLabourManager.JOB_TYPES.HOUSEKEEPING;
        }
        else if (rand < 0.65f)
        {
        	y.jobType = DayLabourManager.JOB_TYPES.ODD_JOBS;
        }
        else
        {
        	y.jobType = DayLabourManager.JOB_TYPES.FACTORY_WORK;
        }

        switch (y.jobType)
        {
        	case JOB_TYPES.HOUSEKEEPING:
        		// The int overload of Random.Range excludes its maximum, so housekeeping pays 5 to
        		// 7 with a base risk of 22 to 33.
        		y.wages = Random.Range (5, 8);
        		y.badEventChance = Random.Range (22, 34);
        		break;
        	case JOB_TYPES.ODD_JOBS:
		        y.wages = Random.Range (4, 7);
		        y.badEventChance = Random.Range (23, 30);
        		break;
        	case JOB_TYPES.FACTORY_WORK:
        		y.wages = Random.Range (7, 11);
        		y.badEventChance = Random.Range (33, 44);
        		break;
        }

		// Risk rises with pay. For example, a factory wage of 9 with a base risk of 40 gives 49%.
		y.badEventChance += y.wages;

		// Perks apply after the risk has been computed. The labourer bonus turns 9 into 10.35, and
		// the cautious bonus turns 49 into 36.75.
		if (GameManager.theGameManager.HasPerk (GameManager.thePerks.LABOURER))
		{
			y.wages *= 1.15f;
		}

		if (GameManager.theGameManager.HasPerk (GameManager.thePerks.CAUTIOUS_WORKER))
		{
			y.badEventChance *= 0.75f;
		}

        // Offers made from hour 13 onward last 2 hours; earlier ones last 3.
        if (TimeManager.hours >= 13)
        {
        	y.workHours = 2;
        }
        else
        {
        	y.workHours = 3;
        }
        currentJob = y; 
        SetupUI ();
    }

    public void SetupUI()
    {    	
        wagesText.text = "支付: £" + currentJob.wages.ToString ("F2");
        // Risk is printed unformatted, so after a perk or bargaining it can show decimals such as
        // 36.75%.
        riskText.text = "风险几率：" + currentJob.badEventChance + "%";

    	switch (currentJob.jobType)
    	{
    		case JOB_TYPES.HOUSEKEEPING:
    			jobTypeText.text = "工作：家务";
		        descriptionText.text = "准备好跪在地上擦洗地板了吗……?";
    			break;
    		case JOB_TYPES.ODD_JOBS:
    			jobTypeText.text = "工作：零活儿";
		        descriptionText.text = "我家周围有些零散的活儿……";
    			break;
    		case JOB_TYPES.FACTORY_WORK:
    			jobTypeText.text = "工作：工厂流水线";
		        descriptionText.text = "我们工厂需要人手来完成今天的任务……";
    			break;

    	}
    }

    public void StopWaiting()
    {
    	// Cancels waiting, truck and panel coroutines, then parks the truck at x 10000 and the
    	// panel at x 700, the same x that movePanelsBack slides toward.
    	StopAllCoroutines ();
    	TimeManager.theTimeManager.StopWaitingAndSpeedUp ();
    	truck.transform.position = new Vector3 (10000, truck.transform.position.y, truck.transform.position.z);
    	thePanel.localPosition = new Vector3 (700, thePanel.localPosition.y, thePanel.localPosition.z);
    	GameManager.theGameManager.TogglePauseOn ();
		theCanvasGroup.interactable = false;
		theCanvasGroup.blocksRaycasts = false;
		theCanvasGroup.alpha = 0f;
		isShowing = false;
		Tramp.theTramp.canMove = true;
    }

    public void StartWaiting()
    {
		isShowing = true;
		theCanvasGroup.interactable = true;
		theCanvasGroup.blocksRaycasts = true;
		theCanvasGroup.alpha = 1f;

    	StartCoroutine (WaitForWork ());
    }

    IEnumerator WaitForWork()
    {
    	stopWaitingButton.SetActive (true);

		// Unpauses so the clock runs while waiting, and stops any paper selling and movement
		// first.
		GameManager.theGameManager.TogglePauseOff ();
    	if (Tramp.theTramp.isSellingPapers)
    	{
    		Tramp.theTramp.stopSellingPapers ();
    	}
    	Tramp.theTramp.canMove = false;
    	Tramp.theTramp.StopMoving ();

		// Waits 2 or 3 hours from the truncated hour. For example, 10.7 targets 12 or 13.
		int waitTime = Random.Range (2, 4);
		int startHour = (int)TimeManager.hours;

		TimeManager.theTimeManager.WaitToHour (startHour + waitTime);
    	// Resumes only once Time.timeScale is back at 1 after WaitToHour.
    	while (Time.timeScale != 1)
    	{
    		yield return null;
    	}
			
    	stopWaitingButton.SetActive (false);

    	jobDone = false;
    	yield return StartCoroutine (BringInTruck ());
		waitingForBargainResponse = false;
		CreateJob ();
		// Started by name so that StopCoroutine("movePanels") in movePanelsBack can halt it.
		StartCoroutine ("movePanels");

    }

    IEnumerator BringInTruck()
    {
    	Vector3 endPos = Tramp.theTramp.transform.position;
    	// The truck starts 20 units left of the tramp and glides in over 5 seconds. The greeting
    	// comes after 3 seconds.
    	truck.transform.position = new Vector3 (endPos.x - 20, truck.transform.position.y, truck.transform.position.z);

    	endPos = new Vector3 (endPos.x, truck.transform.position.y, truck.transform.position.z);
    	iTween.MoveTo (truck, endPos, 5f);

    	yield return new WaitForSeconds (3f);

    	if (!jobDone)
    	{
    		saySomething ("你在找工作?", truck);

    		yield return new WaitForSeconds (1.3f);
    	}
    }

    IEnumerator SendTruckAway()
    {
    	Vector3 endPos = new Vector3 (Tramp.theTramp.transform.position.x + 25f, truck.transform.position.y, truck.transform.position.z);
    	// Aims 25 units past the tramp over 4.2 seconds, but stops at 2.1 seconds and parks the
    	// truck at x 10000, so it covers only part of the path before vanishing.
    	iTween.MoveTo (truck, endPos, 4.2f);

    	yield return new WaitForSeconds (2.1f);

    	iTween.Stop (truck);
    	truck.transform.position = new Vector3 (10000, truck.transform.position.y, truck.transform.position.z);
    }

    public void DeclineButton()
    {
    	if (isWorking) { return; }
    	GameManager.theGameManager.TogglePauseOn ();
    	MusicManager.theMusicManager.Click ();
    	// This also ends a running DoBargain or panel slide, which is why the slide and fade are
    	// started again afterwards.
    	StopAllCoroutines ();
    	SendCompetitorAway ();
    	
    	Tramp.theTramp.canMove = true;
		StartCoroutine (SendTruckAway ());
		StartCoroutine ("movePanelsBack");
		StartCoroutine ("shopFade");
    }

    /// <summary>A competitor still waiting for this offer goes back off the street.</summary>
    void SendCompetitorAway()
    {
    	// Only the first competitor is sent home, then the whole list is emptied.
    	if (currentCompetitors.Count > 0)
    	{
    		currentCompetitors [0].SetState (HOMELESS_STATES.NOT_IN_STREET, false);
    		currentBillboard.RemoveWaitingTramp (currentCompetitors [0]);
    		currentCompetitors.Clear ();
    	}
    }

    public void TakeJobButton()
    {
    	if (isWorking) { return; }
    	// A 60% roll (0 to 5 out of 0 to 9) lets a present competitor interrupt acceptance, unless
    	// a bargain is pending or already finished. In that case DoBargain decides the outcome
    	// instead of the job starting.
    	if ((Random.Range (0, 10) < 6) && (currentCompetitors.Count > 0) && (!waitingForBargainResponse) && (!bargainDone))
    	{
    		waitingForBargainResponse = true;
    		StartCoroutine ("DoBargain");
    		return;
    	}

    	isWorking = true;
    	// Reset so the next offer can be bargained over again.
    	bargainDone = false;
    	StopAllCoroutines ();
    	MusicManager.theMusicManager.Click ();
		StartCoroutine ("movePanelsBack");
		StartCoroutine ("DoJob");
    }

    public void AskForMoreButton()
    {
        if (isWorking) { return; }
        // Captures whether DoBargain is waiting. Clearing the flag releases its loop, and the
        // captured value stops a second bargain from starting on top of it.
        bool bargainPending = waitingForBargainResponse;
        waitingForBargainResponse = false;
    	// 70% success. The wage rises by 1 to 3 and the risk by a factor of 1.2, for example 40 to
    	// 48.
    	if (Random.value > 0.3f)
    	{
    		currentJob.wages += Random.Range (1f, 3f);
    		currentJob.badEventChance *= 1.2f;
    		saySomething ("我可以的……", truck);
    		SetupUI ();
    		if ((Random.Range (0, 10) < 6) && (currentCompetitors.Count > 0) && (!bargainPending))
    		{
    			waitingForBargainResponse = true;
    			StartCoroutine ("DoBargain");
    		}
    	}
    	else
    	{
    		// On refusal the offer is withdrawn with the same teardown as DeclineButton, but the
    		// truck leaves after 2.4 seconds so the line stays visible.
    		saySomething ("不行。算了吧。", truck);
    		GameManager.theGameManager.TogglePauseOn ();
    		StopAllCoroutines ();
    		SendCompetitorAway ();
    		Tramp.theTramp.canMove = true;
    		StartCoroutine (DelayedSendTruckAway (2.4f));
			StartCoroutine ("movePanelsBack");	
			StartCoroutine ("shopFade");	
    	}
    	MusicManager.theMusicManager.Click ();

    }

    IEnumerator DelayedSendTruckAway(float delay)
    {
    	yield return new WaitForSeconds (delay);
    	yield return StartCoroutine (SendTruckAway ());
    }

    public void DoItForLessButton()
    {
        if (isWorking) { return; }
        bool bargainPending = waitingForBargainResponse;
        waitingForBargainResponse = false;
		// The wage drops by exactly 1 and the risk by a factor of 0.8, for example 6 to 5 and 30
		// to 24. A competitor then bids on a 40% roll.
		currentJob.wages--;
		currentJob.badEventChance *= 0.8f;
		saySomething ("你确定吗?好……", truck);
		SetupUI ();
		if ((Random.Range (0, 10) < 4) && (currentCompetitors.Count > 0) && (!bargainPending))
		{
			waitingForBargainResponse = true;
			StartCoroutine ("DoBargain");
		}
		MusicManager.theMusicManager.Click ();
    }
		
    IEnumerator DoBargain()
    {
    	// The buttons stay hidden through the competitor's bid, so no reply can come before the
    	// prompt.
    	ShowHideButtons (false);
    	WaitForSeconds wait = new WaitForSeconds (0.6f);
    	yield return wait;
    	saySomething ("我少拿些钱也能做！", currentCompetitors [0].gameObject);
    	wait = new WaitForSeconds (0.8f);
    	yield return wait;
    	// The competitor undercuts the wage by 0.5 to 1.4.
    	currentJob.wages -= Random.Range (0.5f, 1.4f);
    	SetupUI ();
    	yield return wait;
    	saySomething ("哦！嗯，你能表现得更好吗?", truck);
    	yield return wait;
    	
    	ShowHideButtons (true);

    	// Baseline for the player's reply. Offering less drops the wage by 1 and wins, for example
    	// 6.2 to 5.2. Asking for more raises it and loses.
    	float initialWage = currentJob.wages;

    	while (waitingForBargainResponse)
    	{
    		yield return null;
    	}

    	wait = new WaitForSeconds (1.2f);
    	yield return wait;
    	if (currentJob.wages < initialWage)
    	{
    		saySomething ("好，那走吧。", truck);
    		wait = new WaitForSeconds (1.2f);
    		yield return wait;
    		saySomething ("该死……", currentCompetitors [0].gameObject);
	    	yield return wait;

    		// Lets TakeJobButton skip the bargain roll and start the work.
    		bargainDone = true;
    		TakeJobButton ();

    	}
    	else
    	{
    		saySomething ("呸，没门。", truck);
    		wait = new WaitForSeconds (1.2f);
    		yield return wait;
    		saySomething ("抱歉……但我十分需要。", currentCompetitors [0].gameObject);

	    	yield return wait;

    		// The offer is withdrawn as if the player had declined.
    		DeclineButton ();

    	}
    	yield return null;
    }

    IEnumerator DoJob()
    {
    	// Unpauses so the clock can advance, hides the tramp and sends it off with the truck.
    	GameManager.theGameManager.TogglePauseOff ();
    	ToggleTrampVisibility (false);
    	StartCoroutine (SendTruckAway ());
    	jobDone = true;

		yield return new WaitForSeconds (1.6f);
		// The target hour is truncated. For example, 10.5 plus 3 hours targets 13.
		TimeManager.theTimeManager.WaitToHour ((int)(TimeManager.hours + currentJob.workHours));
		while (Time.timeScale != 1)
		{
			yield return null;
		}
		// jobDone is already true, so the truck returns without a greeting.
		yield return StartCoroutine (BringInTruck ());
		yield return new WaitForSeconds (1.6f);
    	ToggleTrampVisibility (true);
    	StartCoroutine (SendTruckAway ());
		yield return new WaitForSeconds (0.9f);
		JobFinished ();
    	GameManager.theGameManager.TogglePauseOn ();
    }

    void JobFinished()
    {
    	isWorking = false;
    	Tramp.theTramp.canMove = true;
    	// The integer roll is 0 to 99. With a 36.75 risk, rolls 0 to 36 (37 of 100) bring a bad
    	// event.
    	if (Random.Range (0, 100) < currentJob.badEventChance)
    	{
    		//Bad!
    		currentJob.theBadEvent = LABOUR_EVENTS.ABUSE;
    		// Each of the three events is equally likely. The assignment above is only a default.
    		switch (Random.Range (0, 3))
    		{
    			case 0:
    				currentJob.theBadEvent = LABOUR_EVENTS.NO_PAY;
    				break;
    			case 1:
    				currentJob.theBadEvent = LABOUR_EVENTS.INJURY;
    				break;

    			case 2:
    				currentJob.theBadEvent = LABOUR_EVENTS.ABUSE;
    				break;
    		}
				    
       		Popup.thePopup.ShowPopup (Popup.POPUP_TYPES.DAY_LABOUR_BAD_EVENT, string.Empty, null, PERK_TYPES.BEGGING, 0f);
    	}
    	else
    	{
       		Popup.thePopup.ShowPopup (Popup.POPUP_TYPES.DAY_LABOUR_REWARD, string.Empty, null, PERK_TYPES.BEGGING, 0f);
    	}

    	
    	theCanvasGroup.interactable = false;
    	theCanvasGroup.blocksRaycasts = false;
    	theCanvasGroup.alpha = 0f;
    	isShowing = false;
    	Tramp.theTramp.canMove = true;
    }

    void ShowHideButtons(bool b)
    {
    	noButtonObject.SetActive (b);
    	yesButtonObject.SetActive (b);
		moreButtonObject.SetActive (b);
		lessButtonObject.SetActive (b);
    }

	void OnEnable()
	{
		if ((Time.timeSinceLevelLoad < 3f) || (!firstShown))
		{
			firstShown = true;
			return;
		}

	}

	void OnDisable()
	{
		// Keeps isShowing from staying set while this component is disabled.
		isShowing = false;
	}

	IEnumerator movePanels()
	{
		DayLabourManager.isShowing = true;
		StopCoroutine ("movePanelsBack");
		float t = 0f;
		while (t < 1f)
		{
			float newXPos = thePanel.localPosition.x;
			// Eases from the current x toward 195 as t grows, over about 1.5 seconds. The loop
			// ends close to, not exactly at, 195.
			newXPos = Mathf.Lerp (newXPos, 195, t);
			thePanel.localPosition = new Vector3 (newXPos, 0, thePanel.localPosition.z);
			yield return null;
			t += Time.deltaTime / 1.5f;
		}
	}

	IEnumerator movePanelsBack()
	{
		StopCoroutine ("movePanels");		
		float t = 0f;
		while (t < 1f)
		{
			float newXPos = thePanel.localPosition.x;
			newXPos = Mathf.Lerp (newXPos, 700, t);
			thePanel.localPosition = new Vector3 (newXPos, 0, thePanel.localPosition.z);
			yield return null;
			t += Time.deltaTime / 1.5f;
		}
	}

	IEnumerator shopFade()
	{
		yield return new WaitForSeconds (0.25f);
		float t = 0;
		while (t < 1)
		{
			// After a 0.25 second delay the fade takes about half a second, then alpha is forced
			// to 0.
			theCanvasGroup.alpha = Mathf.Lerp (theCanvasGroup.alpha, 0, t);
			yield return null;
			t += Time.deltaTime * 2f;
		}
		theCanvasGroup.alpha = 0;
		yield return new WaitForSeconds (0.15f);
		Tramp.theTramp.updateScale ();
		// Showing and input are switched off only after the fade and a short pause.
		DayLabourManager.isShowing = false;
		theCanvasGroup.interactable = false;
		theCanvasGroup.blocksRaycasts = false;
	}

	void ToggleTrampVisibility(bool shouldBeVisible)
	{
		Tramp.theTramp.theColdBreath.gameObject.SetActive (shouldBeVisible);
		Tramp.theTramp.theRenderer.enabled = shouldBeVisible;
	}

    public void saySomething(string s, GameObject targetObject)
    {
        // A line is silently dropped while any bubble is already showing, so quickly spaced lines
        // can be lost.
        if (MessageBubble.isShowing) { return; }

        Vector3 targetPos;
        targetPos = targetObject.transform.position;
		// Places the bubble 2.5 units above the target and 12 units lower on z.
		targetPos = new Vector3(targetPos.x, targetObject.transform.position.y + 2.5f, targetObject.transform.position.z - 12);
		MessageBubbleManager.instance.SaySomething(s, targetPos, false, false, false, targetObject);
    }


}
