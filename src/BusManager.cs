/*
 * Runs the bus menu and the bus ride. DoFade fades the menu in, and each GoTo button calls
 * StartBus with a destination. DoBus charges the fare, hides the menu and drives the bus past the
 * player and the dog. It then moves the player to the position that GetTargetBuildingPosition
 * finds and drives the bus off again. Init must supply the building list before any ride, and the
 * static instance and isShowing flags are shared with other scripts.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;

public class BusManager : MonoBehaviour {

	/// <summary>
	/// Set in Start, so it is null until this component has started.
	/// </summary>
	public static BusManager instance;
	/// <summary>
	/// Supplied by Init; GetTargetBuildingPosition searches it on every ride.
	/// </summary>
	private Building[] theBuildings;
	public GameObject theBus;
	public GameObject resShelterButton;
	private CanvasGroup theGroup;
	public Text costText;
	public Text titleText;
	/// <summary>
	/// True from StartBus until the player can walk again near the end of DoBus.
	/// </summary>
	public bool busMoving;
	public static bool isShowing;

	public GameObject barButtonObject;
	public GameObject clinicButtonObject;
	public GameObject subwayButtonObject;
	
	private AudioSource busAudio;
	/// <summary>
	/// The bus sound's volume as set up in the scene, read once in Start; each ride fades back to
	/// this value scaled by the SFX volume.
	/// </summary>
	private float origVolume;
	
	public enum destinations {
		SHELTER,
		PARK,
		SHOP,
		JOB,
		REAL_ESTATE,
		LIBRARY,
		RECYCLING,
		NEW_AREA,
		TOILET,
		RES_SHELTER,
		BANK,
		LAUNDRETTE,
		BAR,
		CLINIC,
		SUBWAY,
		POLICE,
	}
	
	// Use this for initialization
	void Start () {
		instance = this;
		theGroup = transform.parent.GetComponent<CanvasGroup>();
	
		// The bar, clinic and subway buttons appear only for building types the progression has
		// unlocked, checked once at start.
		barButtonObject.SetActive( ProgressionManager.instance.IsBuildingUnlocked( Building.buildingTypes.BAR ) );
		clinicButtonObject.SetActive( ProgressionManager.instance.IsBuildingUnlocked( Building.buildingTypes.CLINIC ) );
		subwayButtonObject.SetActive( ProgressionManager.instance.IsBuildingUnlocked( Building.buildingTypes.SUBWAY ) );
	
		// Assumes the bus object has an AudioSource on itself or a child; the next line reads its
		// volume straight away.
		busAudio = theBus.GetComponentInChildren< AudioSource >();
		origVolume = busAudio.volume;
	}
	
	public void Init( Building[] someBuildings ){
		theBuildings = someBuildings;
		theBus.GetComponent<SpriteRenderer>().enabled = false;
	}
	
	public void StartBus( destinations theDestination ){
		MusicManager.theMusicManager.Click();
		// Silences the bus sound so DoBus can fade it back in from zero.
		busAudio.volume = 0;
		busMoving = true;
		// Cancels any ride or menu fade still running, so only one DoBus moves the bus at a time.
		StopAllCoroutines();
		StartCoroutine( DoBus( theDestination ) );
	}
	
	IEnumerator DoBus( destinations theDestination ){
	
		// In iTween's AudioTo, the 1f is the pitch and the 0.25f is the duration, so the volume
		// ramps up over a quarter second.
		iTween.AudioTo( busAudio.gameObject, origVolume * GameManager.SFXVolume, 1f, 0.25f );
	
		// A bus pass makes the ride free; otherwise one unit of cash is taken.
		if( InventoryManager.instance.GetItemCount( ITEM_TYPES.BUSPASS ) == 0 ) {
			MusicManager.theMusicManager.MoneySound(false);
			Tramp.theTramp.giveCash( -1 );
		}
		
		// Hide sets canMove to true, so the player is frozen again after it is called.
		Hide();
		theBus.GetComponent<SpriteRenderer>().enabled = true;
		Tramp.theTramp.canMove = false;
	
		Vector3 targetLocation;
		targetLocation = GetTargetBuildingPosition( theDestination );
		// The bus starts 15 units left of the player at its own height and depth, then drives 15
		// units right to stop level with the player in 4 seconds.
		Vector3 tempPos = Tramp.theTramp.transform.position;
		tempPos.y = theBus.transform.position.y;
		tempPos.z = theBus.transform.position.z;
		tempPos.x -= 15;
		theBus.transform.position = tempPos;
		tempPos.x += 15;
		
		iTween.MoveTo( theBus, tempPos, 4f );
		MusicManager.theMusicManager.BusSound();
		// Waits 0.6 seconds longer than the 4 second drive so the bus has settled before the next
		// step.
		yield return new WaitForSeconds( 4.6f );
		
		// A trip to a new area hands control to MoveCity and skips the rest of the ride.
		if( GameManager.theGameManager && theDestination == destinations.NEW_AREA ){
			GameManager.theGameManager.MoveCity(true);
		} else {
			// Hides the player, and the dog if one is owned, so they look as if they boarded.
			Tramp.theTramp.theRenderer.enabled = false;
			if( GameManager.theGameManager.hasDog == 1 ){
				Dog.theDog.GetComponent< SpriteRenderer >().enabled = false;
			}
			tempPos.x += 14f;
			// Stops the arrival tween before starting the 14 unit drive away, so the two moves do
			// not fight.
			iTween.Stop( theBus );
			iTween.MoveTo( theBus, tempPos, 18.8f );
	
			StartText.instance.BusFade();

			yield return new WaitForSeconds( 2.5f );

			// After 2.5 seconds the drive away is cut short while the screen fade runs, and the
			// scene is reset at the destination.
			iTween.Stop( theBus );
			tempPos = targetLocation;
			// Only x changes, so the player keeps its walking height. The bus is placed 20 units
			// left of the target, out of shot. The dog is moved to the player's new x even when it
			// is hidden.
			Tramp.theTramp.transform.position = new Vector3(targetLocation.x, Tramp.theTramp.transform.position.y, Tramp.theTramp.transform.position.z);
			tempPos.x -= 20;
			theBus.transform.position = new Vector3(tempPos.x, theBus.transform.position.y, theBus.transform.position.z);
			Dog.theDog.transform.position = new Vector3(Tramp.theTramp.transform.position.x, Dog.theDog.transform.position.y, Dog.theDog.transform.position.z);
			// Movement is allowed for one 0.1 second step and then taken away again.
			Tramp.theTramp.canMove = true;
		
			yield return new WaitForSeconds( 0.1f );
	
			Tramp.theTramp.canMove = false;
			// The bus drives the 20 units back to the target x over 3.3 seconds, and the 4.4
			// second wait leaves time for it to stop.
			tempPos.x = targetLocation.x;
			tempPos.y = theBus.transform.position.y;
			tempPos.z = theBus.transform.position.z;
			iTween.MoveTo( theBus, tempPos, 3.3f );
	
			yield return new WaitForSeconds( 4.4f );
	
			// The player and dog reappear as the bus pulls 30 units further away.
			tempPos.x += 30f;
			Tramp.theTramp.theRenderer.enabled = true;
			if( GameManager.theGameManager.hasDog == 1 ){
				Dog.theDog.GetComponent< SpriteRenderer >().enabled = true;
			}
			iTween.MoveTo( theBus, tempPos, 6.3f );
	
			yield return new WaitForSeconds( 1f );
	
			Tramp.theTramp.canMove = true;
			// Resets the walk target to where the player now stands, so no old target from before
			// the teleport is used.
			Tramp.theTramp.moveTarget = Tramp.theTramp.transform.position;
			busMoving = false;

			yield return new WaitForSeconds( 2f );
   
			iTween.Stop( theBus );
			// Parks the bus far off screen at x 9999 and hides it until the next ride.
			theBus.transform.position = new Vector3( 9999.0f, theBus.transform.position.y, theBus.transform.position.z );
			theBus.GetComponent<SpriteRenderer>().enabled = false;
		}
		}
	
	/// <summary>
	/// Returns the world position of the building for a destination, or Vector3.zero when none is
	/// found.
	/// </summary>
	public Vector3 GetTargetBuildingPosition( destinations theDestination ){
		Vector3 targetLocation = Vector3.zero;
	
		// Each Building holds parallel arrays: theTypes[i] names the type of theBuildings[i].
		// Every building and index is scanned without stopping, so the last match in the list is
		// the one used.
		foreach( Building theBuilding in theBuildings ){
			switch( theDestination ){
				case destinations.JOB:
					for( var i = 0; i < theBuilding.theTypes.Length; i ++ ){
						if( theBuilding.theTypes[ i ] == Building.buildingTypes.JOB ){					
							targetLocation = theBuilding.theBuildings[ i ].transform.position;
						}
					}
				break;
				
				case destinations.POLICE:
					for( var i = 0; i < theBuilding.theTypes.Length; i ++ ){
						if( theBuilding.theTypes[ i ] == Building.buildingTypes.POLICE ){					
							targetLocation = theBuilding.theBuildings[ i ].transform.position;
						}
					}
				break;
				
				case destinations.BAR:
					for( var i = 0; i < theBuilding.theTypes.Length; i ++ ){
						if( theBuilding.theTypes[ i ] == Building.buildingTypes.BAR ){					
							targetLocation = theBuilding.theBuildings[ i ].transform.position;
						}
					}
				break;
				
				case destinations.CLINIC:
					for( var i = 0; i < theBuilding.theTypes.Length; i ++ ){
						if( theBuilding.theTypes[ i ] == Building.buildingTypes.CLINIC ){					
							targetLocation = theBuilding.theBuildings[ i ].transform.position;
						}
					}
				break;
				
				case destinations.SUBWAY:
					for( var i = 0; i < theBuilding.theTypes.Length; i ++ ){
						if( theBuilding.theTypes[ i ] == Building.buildingTypes.SUBWAY ){					
							targetLocation = theBuilding.theBuildings[ i ].transform.position;
						}
					}
				break;
				
				case destinations.BANK:
					for( var i = 0; i < theBuilding.theTypes.Length; i ++ ){
						if( theBuilding.theTypes[ i ] == Building.buildingTypes.BANK ){					
							targetLocation = theBuilding.theBuildings[ i ].transform.position;
						}
					}
				break;
				
				case destinations.LAUNDRETTE:
					for( var i = 0; i < theBuilding.theTypes.Length; i ++ ){
						if( theBuilding.theTypes[ i ] == Building.buildingTypes.LAUNDRETTE ){					
							targetLocation = theBuilding.theBuildings[ i ].transform.position;
						}
					}
				break;
				
				// Returns the residential shelter at once. Because this is inside the loop, it
				// happens only when the building list is not empty; an empty list gives
				// Vector3.zero.
				case destinations.RES_SHELTER:
					return GameManager.theGameManager.residentialShelter.transform.position;
				
				case destinations.PARK:
					for( var i = 0; i < theBuilding.theTypes.Length; i ++ ){
						if( theBuilding.theTypes[ i ] == Building.buildingTypes.PARK ){					
							targetLocation = theBuilding.theBuildings[ i ].transform.position;
						}
					}
				break;
				
				case destinations.TOILET:
					for( var i = 0; i < theBuilding.theTypes.Length; i ++ ){
						if( theBuilding.theTypes[ i ] == Building.buildingTypes.TOILET ){					
							targetLocation = theBuilding.theBuildings[ i ].transform.position;
						}
					}
				break;
				
				// REAL_ESTATE looks for HOUSE buildings.
				case destinations.REAL_ESTATE:
					for( var i = 0; i < theBuilding.theTypes.Length; i ++ ){
						if( theBuilding.theTypes[ i ] == Building.buildingTypes.HOUSE ){					
							targetLocation = theBuilding.theBuildings[ i ].transform.position;
						}
					}
				break;
				
				case destinations.LIBRARY:
					for( var i = 0; i < theBuilding.theTypes.Length; i ++ ){
						if( theBuilding.theTypes[ i ] == Building.buildingTypes.LIBRARY ){					
							targetLocation = theBuilding.theBuildings[ i ].transform.position;
						}
					}
				break;
				
				case destinations.SHELTER:
					for( var i = 0; i < theBuilding.theTypes.Length; i ++ ){
						if( theBuilding.theTypes[ i ] == Building.buildingTypes.SHELTER ){					
							targetLocation = theBuilding.theBuildings[ i ].transform.position;
						}
					}
				break;
				
				case destinations.SHOP:
					for( var i = 0; i < theBuilding.theTypes.Length; i ++ ){
						if( theBuilding.theTypes[ i ] == Building.buildingTypes.SHOP ){					
							targetLocation = theBuilding.theBuildings[ i ].transform.position;
						}
					}
				break;
				
				// RECYCLING looks for TRASH buildings.
				case destinations.RECYCLING:
					for( var i = 0; i < theBuilding.theTypes.Length; i ++ ){
						if( theBuilding.theTypes[ i ] == Building.buildingTypes.TRASH ){					
							targetLocation = theBuilding.theBuildings[ i ].transform.position;
						}
					}
				break;
			}
		}
		
		// Zero is the not-found marker. NEW_AREA has no case, so it always gets zero, and it is
		// left out of the log. A building placed exactly at the origin would also count as not
		// found.
		if( targetLocation == Vector3.zero && theDestination != destinations.NEW_AREA ){
			Debug.Log( "没有这种类型的建筑！" );
		}
		
		return targetLocation;
	}
	
	public void GoToShelter(){
		if( Popup.isShowing ){
			return;
		}
		
		StartBus( destinations.SHELTER );
	}
	
	public void GoToSubway(){
		if( Popup.isShowing ){
			return;
		}
		
		StartBus( destinations.SUBWAY );
	}
	
	public void GoToBar(){
		if( Popup.isShowing ){
			return;
		}
		
		StartBus( destinations.BAR );
	}
	
	public void GoToClinic(){
		if( Popup.isShowing ){
			return;
		}
		
		StartBus( destinations.CLINIC );
	}
	
	public void GoToLaundrette(){
		if( Popup.isShowing ){
			return;
		}
		StartBus( destinations.LAUNDRETTE );
	}
	
	public void GoToJob(){
		if( Popup.isShowing ){
			return;
		}
		
		StartBus( destinations.JOB );
	}
	
	public void GoToBank(){
		if( Popup.isShowing ){
			return;
		}
		
		StartBus( destinations.BANK );
	}
	
	public void GoToToilet(){
		if( Popup.isShowing ){
			return;
		}
		
		StartBus( destinations.TOILET );
	}
	
	public void GoToPark(){
		if( Popup.isShowing ){
			return;
		}
		
		StartBus( destinations.PARK );
	}

	public void GoToRealEstate(){
		if( Popup.isShowing ){
			return;
		}
		
		StartBus( destinations.REAL_ESTATE );
	}
	
	public void GoToRecycling(){
		if( Popup.isShowing ){
			return;
		}
		
		StartBus( destinations.LIBRARY );
	}
	
	public void GoToShop(){
		if( Popup.isShowing ){
			return;
		}
		
		StartBus( destinations.SHOP );
	}
	
	public void GoToRecyclingCentre(){
		if( Popup.isShowing ){
			return;
		}
		StartBus( destinations.RECYCLING );
	}
	
	/// <summary>
	/// Unlike the other buttons, this one starts no ride; it only opens the new area popup.
	/// </summary>
	public void GotToNewArea(){
		if( Popup.isShowing ){
			return;
		}
		
		Popup.thePopup.ShowPopup( Popup.POPUP_TYPES.BUS_NEW_AREA );
	}
	
	public void GoToResShelter(){
		if( Popup.isShowing ){
			return;
		}
		StartBus( destinations.RES_SHELTER );
	}
	
	/// <summary>
	/// Makes the menu fully transparent and ignores input, and gives the player movement back.
	/// </summary>
	public void Hide(){
		MusicManager.theMusicManager.Click();
		theGroup.blocksRaycasts = false;
		theGroup.interactable = false;
		theGroup.alpha = 0f;
		Tramp.theTramp.canMove = true;
		isShowing = false;
	}
	
	public void DoFade(){
	
		// The residential shelter button shows only when that shelter exists and the player has
		// residency.
		if( GameManager.theGameManager.residentialShelter == null || !GameManager.theGameManager.hasResidency ){
			resShelterButton.SetActive( false );
		} else{
			resShelterButton.SetActive( true );
		}
		
		
		// The coroutine was started by name, so stopping it by name restarts the fade from the
		// beginning.
		StopCoroutine("FadeMenu");
		StartCoroutine("FadeMenu");
		isShowing = true;
		
		iTween.PunchScale( gameObject, new Vector3( 0.8f, 0.8f, 0.8f ), 0.8f );
	}
	
	/// <summary>
	/// Fades the menu in, and blocks clicks until the fade ends so buttons cannot be pressed while
	/// nearly invisible.
	/// </summary>
	IEnumerator FadeMenu(){
		theGroup.alpha = 0.02f;
		theGroup.blocksRaycasts = false;
		theGroup.interactable = false;
		
		// The title text depends on whether a bus pass is held.
		if( InventoryManager.instance.GetItemCount( ITEM_TYPES.BUSPASS ) > 0 ){
			titleText.text = "乘坐公车";
		} else{
			titleText.text = "乘坐公交";
		}
		
		float t = 0;
		// t rises by five per second, so the fade takes about a fifth of a second. At 60 frames
		// per second t gains about 0.083 a frame and passes 0.97 after about 12 frames; the loop
		// then breaks and the alpha snaps to 1.
		while( t < 1 ){
			theGroup.alpha = Mathf.Lerp( 0, 1, t );
			if( t > 0.97f ){
				break;
			}
			yield return null;
			t += Time.deltaTime * 5;
		}
		
		theGroup.alpha = 1;
		theGroup.blocksRaycasts = true;
		theGroup.interactable = true;
		
	}
}
