using UnityEngine;
using UnityEngine.EventSystems;

// This script controls how the object responds when the player mouses over it.

public class Interactable : MonoBehaviour
{
	// The word that describes this object. Set as a public string so it can be changed
	// for each interactable object.
	public string interactWord;

	// It gets the renderer of the object.
	Renderer theRenderer;
    SpriteRenderer theSpriteRenderer;

	// This float can change how long the fade takes to complete.
	float fadeTime = 4;

	// The highlighted colour of the object.
	Color highlightColor;
	// The original colour of the object.
	Color initialColor;

	// Used to check if the mouse is currently over the object.
	bool mouseIsOn;

	// Used to check if the thing has been clicked on yet...
	public bool used;

	void Start()
	{
		// Both renderers are fetched because an object may be a sprite or a mesh, and the sprite
		// path takes priority further down.
		theRenderer = GetComponent<Renderer>();
        theSpriteRenderer = GetComponent<SpriteRenderer>();
        //We now check if we're a sprite or a fancy renderer thing...
        if (theSpriteRenderer)
        {
            // Sprites highlight by tinting to full white, so their colour at start is kept to
            // restore on exit.
            initialColor = theSpriteRenderer.color;
            highlightColor = new Color(1, 1, 1, 1);
        }
        else
        {
            // Mesh objects highlight through the material's emission colour, so the starting
            // emission is the value restored on exit.
            initialColor = theRenderer.material.GetColor("_EmissionColor");
            //Makes the highlight colour slightly brighter.
            highlightColor = new Color(initialColor.r + 0.06f, initialColor.b + 0.06f, initialColor.g + 0.06f, 1);
        }
	}
    
	/// <summary>
	/// Runs every frame while the pointer is over the collider, so the mouseIsOn flag makes the
	/// highlight apply once per hover.
	/// </summary>
	void OnMouseOver()
	{
        //Before all this, make sure we're not over a UI elements (like menu buttons)...
        if (EventSystem.current && EventSystem.current.IsPointerOverGameObject())
        {
            // A pointer over a UI element such as a menu button should not highlight the world
            // object behind it.
            return;
        }

		//So the object doesn't keep brightening.
		if(!mouseIsOn)
		{

			//This checks if the player is able to interact.
			if(Tramp.theTramp.canMove && !SyndicateManager.isShowing && !PayphoneMenu.isShowing && !VendorMenu.isShowing && !SubwayMenu.isShowing && !used && !LaundretteMenu.isShowing && !BusManager.isShowing && !ParkMenu.isShowing && !PoliceMenu.isShowing && !BuildingMenu.isShowing && !BankMenu.isShowing && !ToiletMenu.isShowing && !TrashMenu.isShowing && !BarMenu.isShowing && !HouseMenu.isShowing && !LibraryMenu.isShowing && !ShelterMenu.isShowing && !JobsMenu.isShowing && !Popup.isShowing && !PauseMenu.isShowing && !Tramp.isBusking && !ClinicMenu.isShowing)
			{
                // The sprite branch is checked first, matching the order in Start, so the colour
                // set here is the one restored in OnMouseExit.
                if (theSpriteRenderer)
                {
                    theSpriteRenderer.color = highlightColor;
                }
                else if (theRenderer)
                {
                    theRenderer.material.SetColor("_EmissionColor", highlightColor);
                }

				mouseIsOn = true;
			}
			
		}

	}
    
	void OnMouseExit()
	{
		// Only restores the colour if a highlight was applied, so a hover blocked by an open menu
		// leaves the colour untouched.
		if(mouseIsOn)
		{
            if (theSpriteRenderer)
            {
                theSpriteRenderer.color = initialColor;
            }
            else if (theRenderer)
            {
                theRenderer.material.SetColor("_EmissionColor", initialColor);
            }

            mouseIsOn = false;

		}
	}

	//This deals with fading the emission colour of the object towards the given colour.
	public System.Collections.IEnumerator fadeColour(Color aValue)
	{

		// step goes from 0 to 1 over fadeTime seconds; with fadeTime 4 at 60 fps each frame adds
		// about 0.004.
		float step = 0;

		while(step<1 )
		{
			// Lerp colour of object towards the target colour.
			Color newSelfIllumColor = Color.Lerp(theRenderer.material.GetColor("_EmissionColor"), aValue, step);

			theRenderer.material.SetColor("_EmissionColor", newSelfIllumColor);


			//Only keep fading while the mouse is on...
			if(!mouseIsOn)
			{
					//So we exit the loop
					break;

			}else
			{
				// pass back to caller
				yield return null;

				// increment the vlue on each pass through, untill we reach 1 where we exit the loop
				step += Time.deltaTime/fadeTime;
			}
		}
	}
	void showText ()
	{
	}
}
