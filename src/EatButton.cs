/*
 * Shows an eat reminder icon when the tramp's hunger reaches zero, and eats one food item when the
 * icon is clicked. On each physics step, FixedUpdate decides whether to slide the icon in or out,
 * cancelling any running animation first. BringInIcon then starts DoPulse, which keeps cycling the
 * icon's colour until the next StopAllCoroutines. The showing flag is set at the start of each
 * slide so FixedUpdate does not restart the same slide, and Click chooses food through one of two
 * fixed priority lists according to PauseMenu.currentEatReminderMode.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EatButton : MonoBehaviour {
	private bool showing = false;
	public CanvasGroup theCanvasGroup;
	public RectTransform theTransform;
	public Image pulseImage;
	private Color origImageColour;
	public Color pulseColour;

	void Awake()
	{
		// Stored before any pulse runs, so DoPulse has the unaltered colour to fade back to.
		origImageColour = pulseImage.color;
	}

	/// <summary>
	/// Does nothing without food; otherwise it halts the tramp and consumes at most one item.
	/// </summary>
	public void Click () {
		if(InventoryManager.instance.HasFood())
		{
			Tramp.theTramp.StopMoving();
			// Any mode other than HIGHEST_VALUE_FOOD, including OFF, eats the cheapest
			// food.
			switch(PauseMenu.currentEatReminderMode)
			{
			case EatReminderMode.HIGHEST_VALUE_FOOD:
				EatHighestValueFood();
				break;
			default:
				EatLowestValueFood();
				break;
			}
		}
	}

	/// <summary>
	/// Checks types in a fixed order from cake down to crisps and consumes one of the first type
	/// held; if none of these types is held, nothing is consumed.
	/// </summary>
	void EatHighestValueFood()
	{
		if(InventoryManager.instance.GetItemCount(ITEM_TYPES.CAKE) > 0)
		{
			InventoryManager.instance.ConsumeItem(ITEM_TYPES.CAKE);
		}
		else if(InventoryManager.instance.GetItemCount(ITEM_TYPES.BURGER) > 0)
		{
			InventoryManager.instance.ConsumeItem(ITEM_TYPES.BURGER);
		}
		else if(InventoryManager.instance.GetItemCount(ITEM_TYPES.BREAD_LOAF) > 0)
		{
			InventoryManager.instance.ConsumeItem(ITEM_TYPES.BREAD_LOAF);
		}
		else if(InventoryManager.instance.GetItemCount(ITEM_TYPES.SALAD) > 0)
		{
			InventoryManager.instance.ConsumeItem(ITEM_TYPES.SALAD);
		}
		else if(InventoryManager.instance.GetItemCount(ITEM_TYPES.MEALDEAL) > 0)
		{
			InventoryManager.instance.ConsumeItem(ITEM_TYPES.MEALDEAL);
		}
		else if(InventoryManager.instance.GetItemCount(ITEM_TYPES.SANDWICH) > 0)
		{
			InventoryManager.instance.ConsumeItem(ITEM_TYPES.SANDWICH);
		}
		else if(InventoryManager.instance.GetItemCount(ITEM_TYPES.HOTDOG) > 0)
		{
			InventoryManager.instance.ConsumeItem(ITEM_TYPES.HOTDOG);
		}
		else if(InventoryManager.instance.GetItemCount(ITEM_TYPES.SAUSAGEROLL) > 0)
		{
			InventoryManager.instance.ConsumeItem(ITEM_TYPES.SAUSAGEROLL);
		}
		else if(InventoryManager.instance.GetItemCount(ITEM_TYPES.CHOCOLATE) > 0)
		{
			InventoryManager.instance.ConsumeItem(ITEM_TYPES.CHOCOLATE);
		}
		else if(InventoryManager.instance.GetItemCount(ITEM_TYPES.SNACK_BAR) > 0)
		{
			InventoryManager.instance.ConsumeItem(ITEM_TYPES.SNACK_BAR);
		}
		else if(InventoryManager.instance.GetItemCount(ITEM_TYPES.FRUIT) > 0)
		{
			InventoryManager.instance.ConsumeItem(ITEM_TYPES.FRUIT);
		}
		else if(InventoryManager.instance.GetItemCount(ITEM_TYPES.CRISPS) > 0)
		{
			InventoryManager.instance.ConsumeItem(ITEM_TYPES.CRISPS);
		}
	}

	/// <summary>
	/// Uses its own order, crisps first and burger last, which is not the exact reverse of
	/// EatHighestValueFood: bread, cake and burger come at the end here.
	/// </summary>
	void EatLowestValueFood()
	{
		if(InventoryManager.instance.GetItemCount(ITEM_TYPES.CRISPS) > 0)
		{
			InventoryManager.instance.ConsumeItem(ITEM_TYPES.CRISPS);
		}
		else if(InventoryManager.instance.GetItemCount(ITEM_TYPES.FRUIT) > 0)
		{
			InventoryManager.instance.ConsumeItem(ITEM_TYPES.FRUIT);
		}
		else if(InventoryManager.instance.GetItemCount(ITEM_TYPES.SNACK_BAR) > 0)
		{
			InventoryManager.instance.ConsumeItem(ITEM_TYPES.SNACK_BAR);
		}
		else if(InventoryManager.instance.GetItemCount(ITEM_TYPES.CHOCOLATE) > 0)
		{
			InventoryManager.instance.ConsumeItem(ITEM_TYPES.CHOCOLATE);
		}
		else if(InventoryManager.instance.GetItemCount(ITEM_TYPES.SAUSAGEROLL) > 0)
		{
			InventoryManager.instance.ConsumeItem(ITEM_TYPES.SAUSAGEROLL);
		}
		else if(InventoryManager.instance.GetItemCount(ITEM_TYPES.HOTDOG) > 0)
		{
			InventoryManager.instance.ConsumeItem(ITEM_TYPES.HOTDOG);
		}
		else if(InventoryManager.instance.GetItemCount(ITEM_TYPES.SANDWICH) > 0)
		{
			InventoryManager.instance.ConsumeItem(ITEM_TYPES.SANDWICH);
		}
		else if(InventoryManager.instance.GetItemCount(ITEM_TYPES.MEALDEAL) > 0)
		{
			InventoryManager.instance.ConsumeItem(ITEM_TYPES.MEALDEAL);
		}
		else if(InventoryManager.instance.GetItemCount(ITEM_TYPES.SALAD) > 0)
		{
			InventoryManager.instance.ConsumeItem(ITEM_TYPES.SALAD);
		}
		else if(InventoryManager.instance.GetItemCount(ITEM_TYPES.BREAD_LOAF) > 0)
		{
			InventoryManager.instance.ConsumeItem(ITEM_TYPES.BREAD_LOAF);
		}
		else if(InventoryManager.instance.GetItemCount(ITEM_TYPES.CAKE) > 0)
		{
			InventoryManager.instance.ConsumeItem(ITEM_TYPES.CAKE);
		}
		else if(InventoryManager.instance.GetItemCount(ITEM_TYPES.BURGER) > 0)
		{
			InventoryManager.instance.ConsumeItem(ITEM_TYPES.BURGER);
		}
	}

	void FixedUpdate()
	{
		// The icon is brought in only when hunger is exactly 0, it is not already showing,
		// reminders are on, food is held, the tramp can move, it is not in a building and the
		// pause menu is hidden.
		if(Tramp.theTramp.hunger == 0 && !showing && PauseMenu.currentEatReminderMode != EatReminderMode.OFF)
		{
			if(InventoryManager.instance.HasFood())
			{
				if(Tramp.theTramp.canMove && !GameManager.theGameManager.IsInBuilding() && !PauseMenu.isShowing)
				{
					// Stopping all coroutines first cancels any slide-out or pulse in progress, so
					// two animations never drive the icon at once.
					StopAllCoroutines();
					StartCoroutine(BringInIcon());
				}
				else if(showing)
				{
					StopAllCoroutines();
					StartCoroutine(BringOutIcon());
				}
			}
			else if(showing)
			{
				StopAllCoroutines();
				StartCoroutine(BringOutIcon());
			}
		}
		else if(showing && (Tramp.theTramp.hunger > 0 || PauseMenu.currentEatReminderMode == EatReminderMode.OFF))
		{
			StopAllCoroutines();
			StartCoroutine(BringOutIcon());
		}
	}

	IEnumerator DoPulse()
	{
		float t = 0;
		while(t < 1)
		{
			// Lerping from the current colour with a growing t eases toward the target. At 0.95
			// per second this half lasts about 1.05 s, and the return at 1.45 lasts about 0.69 s.
			pulseImage.color = Color.Lerp(pulseImage.color, pulseColour, t);
			yield return null;
			t += Time.deltaTime * 0.95f;
		}

		t = 0;

		while(t < 1)
		{
			pulseImage.color = Color.Lerp(pulseImage.color, origImageColour, t);
			yield return null;
			t += Time.deltaTime * 1.45f;
		}

		// Restarts itself so the pulse repeats until StopAllCoroutines ends it.
		StartCoroutine(DoPulse());
	}

	IEnumerator BringInIcon()
	{
		showing = true;
		var theEndPos = new Vector3(380,-210,0);
		var t = 0f;
		
		while(t < 1)
		{
			theCanvasGroup.alpha = Mathf.Lerp(0,1,t);
			// Lerping from the current position makes the slide ease in; at 1.1 per second it
			// lasts about 0.91 s and ends near x 380.
			theTransform.localPosition = Vector3.Lerp(theTransform.localPosition,theEndPos,t);
			yield return null;
			t += Time.deltaTime * 1.1f;
		}
		
		StartCoroutine(DoPulse());
	}

	IEnumerator BringOutIcon()
	{
		// Cleared first so FixedUpdate can bring the icon back in even mid-slide. The slide toward
		// x 500 lasts about 0.71 s at 1.4 per second.
		showing = false;
		var theEndPos = new Vector3(500,-210,0);
		var t = 0f;
		
		while(t < 1)
		{
			theCanvasGroup.alpha = Mathf.Lerp(1,0,t);
			theTransform.localPosition = Vector3.Lerp(theTransform.localPosition,theEndPos,t);
			yield return null;
			t += Time.deltaTime * 1.4f;
		}
	}
}
