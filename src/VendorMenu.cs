/*
 * Shows one item for sale at a street vendor, a vending machine or a clothing stall. The vendor
 * calls SetupItem, which copies the vendor's state and fills the panel through UpdateUI. Enabling
 * the object slides the panel in and disabling it resumes the game. leaveButton slides the panel
 * out and fades it, and deactivating the object at the end of the fade runs OnDisable.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;

public class VendorMenu : MonoBehaviour {

	public static VendorMenu instance;
	public static bool isShowing;
	public RectTransform thePanel;
	/// <summary>
	/// Static, so it persists across scene loads. Start deactivates the object, and this flag makes
	/// the first OnEnable do nothing.
	/// </summary>
	private static bool firstShown;

	public GameObject theBuyButton;
	public Image itemIcon;
	public Text titleText;
	public Text itemText;
	public Text itemPriceText;
	public Text itemDescriptionText;
	public Color defaultTextColour;

	public float price = 5;
	const float DISCOUNT = 0.8f;

	private ITEM_TYPES currentItem;
	private bool storeClosed;
	private STREET_VENDOR_TYPES currentVendorSetup;
	private bool didBuy;
	private StreetVendor currentVendor;

	// Use this for initialization
	void Start () {
		instance = this;
		// The menu starts hidden, and a later SetActive(true) by other code makes it show through
		// OnEnable.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// currentVendor is kept so OnDisable can call Cheers on it.
	/// </summary>
	public void SetupItem ( StreetVendor theVendor ) {

		storeClosed = theVendor.storeClosed;
		currentItem = theVendor.currentItem;
		currentVendor = theVendor;
		currentVendorSetup = theVendor.vendorType;

		switch( theVendor.vendorType ){
			case STREET_VENDOR_TYPES.FOOD:
				UpdateUI();
				break;

			case STREET_VENDOR_TYPES.DRINKS_VENDING:
				UpdateUI();
                break;

			case STREET_VENDOR_TYPES.CLOTHING:
				UpdateUI( false );
				break;
		}

	}

	void UpdateUI ( bool isFood = true ) {

		int stockVariance = Random.Range( 0, 10 );

		price = 0;
		itemIcon.sprite = InventoryManager.instance.GetSpriteForItem( currentItem );
		// Every vendor except the vending machine sells at 80% of the inventory price, and the
		// HAGGLER perk takes another 14% off. For example, a base of 5.00 becomes 4.00 and then
		// 3.44.
		price = InventoryManager.instance.GetPriceForItem( currentItem );

		itemText.text = InventoryManager.instance.GetItemName( currentItem ).ToUpper();
		itemDescriptionText.text = InventoryManager.instance.GetItemDescription( currentItem );

		// Clothing the player already owns is shown as sold out.
		if ( currentVendorSetup == STREET_VENDOR_TYPES.CLOTHING && InventoryManager.instance.GetItemCount( currentItem ) > 0 ) {
			storeClosed = true;
		}

		if( storeClosed ){
			itemPriceText.text = "售罄！";
			itemPriceText.color = Color.red;
		} else {
			itemPriceText.color = defaultTextColour;
			if( currentVendorSetup != STREET_VENDOR_TYPES.DRINKS_VENDING ){
				titleText.text = "街头\n小贩";
				price *= DISCOUNT;
				if ( GameManager.theGameManager.HasPerk( GameManager.thePerks.HAGGLER ) ) {
					price *= 0.86f;
				}
				itemPriceText.text = "卖价: £" + price.ToString("F2");
			} else {
				titleText.text = "自动\n贩卖机";
				itemPriceText.text = "£" + price.ToString("F2");
			}
		}

		// The buy button shows only when the player can afford the price and the store is open.
		if( Tramp.cashAmount < price || storeClosed ){
			theBuyButton.SetActive(false);
		} else {
			theBuyButton.SetActive(true);
		}

	}

	public void buy()
	{	
		MusicManager.theMusicManager.Click();

		// Cash is checked again here because it may have changed since the panel was filled.
		if (Tramp.cashAmount >= price)
		{
			didBuy = true;
			InventoryManager.instance.AddItemToInventory(currentItem, 1 );
			Tramp.theTramp.giveCash(-price);

			// Clothing sells once per visit. Food and drinks stay open, and the same price is
			// shown again.
			if ( currentVendorSetup == STREET_VENDOR_TYPES.CLOTHING ) {
				storeClosed = true;
			} 
				
			if ( currentVendorSetup == STREET_VENDOR_TYPES.DRINKS_VENDING ) {
				MusicManager.theMusicManager.DoVendingMachineSFX();
			}

			if( storeClosed ){
				itemPriceText.text = "售罄！";
				itemPriceText.color = Color.red;
			} else {
				if( currentVendorSetup != STREET_VENDOR_TYPES.DRINKS_VENDING ){
					itemPriceText.text = "卖价: £" + price.ToString("F2");
				} else {
					itemPriceText.text = "£" + price.ToString("F2");
				}
				itemPriceText.color = defaultTextColour;
			}

			if( Tramp.cashAmount < price || storeClosed ){
				theBuyButton.SetActive(false);
			} else {
				theBuyButton.SetActive(true);
			}
		}
	}
	
	public void leaveButton( )
	{
		MusicManager.theMusicManager.Click();
		StopAllCoroutines();
		StartCoroutine("movePanelsBack");
		StartCoroutine("shopFade");
		
	}

	void OnEnable () {

		// Skips the first enable and any enable in the first three seconds after a level loads, so
		// the panel does not appear at startup.
		if ( Time.timeSinceLevelLoad < 3 || !firstShown ) {
			firstShown = true;
			return;
		}

		GameManager.theGameManager.TogglePauseOff();

		// Opening the menu stops newspaper selling.
		if ( Tramp.theTramp.isSellingPapers ) {
			Tramp.theTramp.stopSellingPapers();
		}

		if ( Tramp.cashAmount < price ) {
			theBuyButton.SetActive(false);
		} else {
			theBuyButton.SetActive(true);
		}
		
		isShowing = true;
		StopAllCoroutines();
		StartCoroutine("movePanels");
	}

	void OnDisable () {

		GameManager.theGameManager.TogglePauseOn();

		// After a purchase, food and clothing vendors cheer, but vending machines do not.
		if ( currentVendor && didBuy && currentVendorSetup != STREET_VENDOR_TYPES.DRINKS_VENDING ) {
			currentVendor.Cheers();
		}

		didBuy = false;

		if( isShowing ){
			storeClosed = false;
			isShowing = false;
		}
		
	}
	
	IEnumerator movePanels()
	{
		StopCoroutine("movePanelsBack");
		TimeManager.theTimeManager.TurnDayTime( false );
		CanvasGroup theParentCanvasGroup = transform.parent.GetComponent<CanvasGroup>();

		theParentCanvasGroup.interactable = true;
		theParentCanvasGroup.blocksRaycasts = true;

		float t = 0;
		while( t < 1 ){
			float x = thePanel.localPosition.x;
			// The panel moves toward x -220, with t as the blend from its current x. It eases in
			// and reaches the target when t hits 1 after 1.5 seconds. The group alpha is full at
			// half that time.
			x = Mathf.Lerp( x, -220.0f, t );
			theParentCanvasGroup.alpha = Mathf.Lerp( 0, 1, t * 2 );
			thePanel.localPosition = new Vector3( x, thePanel.localPosition.y, thePanel.localPosition.z );
			yield return null;
			t += Time.deltaTime / 1.5f;
		}
	}
	
	IEnumerator movePanelsBack()
	{
		StopCoroutine("movePanels");
		float t = 0;
		while( t < 1 ){
			float x = thePanel.localPosition.x;
			// Slides the panel out toward x -550 over the same 1.5 second curve. After t passes
			// 0.125, about 0.19 seconds in, it calls TurnDayTime(true) every frame.
			x = Mathf.Lerp( x, -550.0f, t );
			if( t > 0.125f ){
				TimeManager.theTimeManager.TurnDayTime( true );
			}
			thePanel.localPosition = new Vector3( x, thePanel.localPosition.y, thePanel.localPosition.z );
			yield return null;
			t += Time.deltaTime / 1.5f;
		}

	}

	IEnumerator shopFade ( ) {

		CanvasGroup theParentCanvasGroup = transform.parent.GetComponent<CanvasGroup>();

		float t = 0;
		// t rises by two per second, so the fade lasts half a second. Each frame the alpha blends
		// from its current value toward 0.
		while ( t < 1 ) {
			theParentCanvasGroup.alpha = Mathf.Lerp( theParentCanvasGroup.alpha, 0, t );
			yield return null;
			t += Time.deltaTime * 2;
		}

		theParentCanvasGroup.alpha = 0;
		VendorMenu.isShowing = false;
		theParentCanvasGroup.interactable = false;
		theParentCanvasGroup.blocksRaycasts = false;
		
		// Deactivating the object here runs OnDisable, which resumes the game.
		this.gameObject.SetActive(false);
	}
}
