/*
 * Drives one status-effect icon in the HUD. ShowIcon picks the sprite and tooltip for a STAT_TYPE,
 * sets the matching Done flag on StatIconManager and animates the icon in; Hide turns the icon off
 * and clears that same flag. Start must run first, because it caches the Image, TooltipObject,
 * collider and resting position that ShowIcon uses. After a show, DoFlash blinks the icon red for
 * bad effects or green for good ones. For a few lasting effects it then hands off to DoPulse,
 * which repeats until Hide stops all coroutines.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StatIcon : MonoBehaviour {

      
      /// <summary>
      /// True from ShowIcon until Hide.
      /// </summary>
      public bool isShowing;

      /// <summary>
      /// NOTHING marks an empty icon. It has no case in ShowIcon and is the value Hide resets to.
      /// </summary>
      public enum STAT_TYPE{NOTHING, HUNGRY, SICK, EXPOSED, DOG_HUNGRY, DRUNK ,RAIN, BEGGING_WARNING, DEO, LAY_LOW, BAD_HYGIENE, COFFEE, SANITIZER, WARMED, ILL_PREVENT ,ILL_NEGATE, BRAIN_DRAIN, LIBRARY_BOOK, MANIC, DEPRESSIVE, PEP_DRINK, PERIOD}
      public Sprite hungrySprite;
      public Sprite sickSprite;
      public Sprite exposedSprite;
      public Sprite drunkSprite;
      public Sprite rainSprite;
      public Sprite dogHungerSprite;
      public Sprite crimeSprite;
      public Sprite deoSprite;
      public Sprite layingLowSprite;
      public Sprite badHygieneSprite;
      public Sprite coffeeSprite;
      public Sprite sanitizerSprite;
      public Sprite warmedSprite;
      public Sprite illNegateSprite;
      public Sprite illPreventSprite;
      public Sprite brainDrainSprite;
      public Sprite libraryBookSprite;

      public Sprite manicSprite;
      public Sprite depressiveSprite;
      public Sprite pepSprite;
      public Sprite periodSprite;
      


      /// <summary>
      /// Type currently shown. Hide reads it to pick which StatIconManager flag to clear, so it
      /// must still hold the shown type when Hide runs.
      /// </summary>
      public STAT_TYPE thisType = STAT_TYPE.NOTHING;

      private Image theImage;

      private TooltipObject theTooltip;

      private BoxCollider2D theCollider;

      /// <summary>
      /// Resting local position captured in Start. ShowIcon snaps back to it before punching, so
      /// repeated shows start from the same place.
      /// </summary>
      private Vector3 origPos;

      /// <summary>
      /// Colour DoFlash blinks toward: red by default, green when ShowIcon marks the effect as
      /// good.
      /// </summary>
      Color currentPulseColour = Color.red;

      void Start () {

            theCollider = GetComponent<BoxCollider2D>();

            theImage = GetComponent<Image>();

            theTooltip = GetComponent<TooltipObject>();

            // Starts empty until ShowIcon assigns a type.
            thisType = STAT_TYPE.NOTHING;

            origPos = transform.localPosition;


	}
      
      /// <summary>
      /// Each case sets the tooltip type, the sprite and the type's StatIconManager flag. Only
      /// cases that set isGoodEffect flash green.
      /// </summary>
      public void ShowIcon(STAT_TYPE theType){

            // Resetting to red first stops a previous good effect from leaving a bad one flashing
            // green.
            currentPulseColour = Color.red;

            theTooltip.enabled = true;
           thisType = theType;

           bool isGoodEffect = false;

             switch(theType)
             {
                   case STAT_TYPE.HUNGRY:
                         theTooltip.theType = Tooltip.TIP_TYPE.TYPE_HUNGRY;
                         theImage.sprite = hungrySprite;
                         // hungerDone and the other Done flags stay true until Hide clears them
                         // for the same type.
                         StatIconManager.instance.hungerDone = true;
                   break;
                   
                  // MANIC and DEPRESSIVE share bipolarDone, so either icon sets the same flag.
                  case STAT_TYPE.MANIC:
                        theTooltip.theType = Tooltip.TIP_TYPE.MANIC;
                        theImage.sprite = manicSprite;
                        StatIconManager.instance.bipolarDone = true;
                        break;

               case STAT_TYPE.PERIOD:
                     theTooltip.theType = Tooltip.TIP_TYPE.PERIOD;
                     theImage.sprite = periodSprite;
                     StatIconManager.instance.periodDone = true;
                     break;

               case STAT_TYPE.PEP_DRINK:
                     theTooltip.theType = Tooltip.TIP_TYPE.PEP_DRINK;
                     theImage.sprite = pepSprite;
                     StatIconManager.instance.pepDrinkDone = true;
                     break;
    
                 case STAT_TYPE.DEPRESSIVE:
                       theTooltip.theType = Tooltip.TIP_TYPE.DEPRESSIVE;
                       theImage.sprite = depressiveSprite;
                       StatIconManager.instance.bipolarDone = true;
                       break;

                   case STAT_TYPE.BAD_HYGIENE:
                         theTooltip.theType = Tooltip.TIP_TYPE.TYPE_BADHYGIENE;
                         theImage.sprite = badHygieneSprite;
                         StatIconManager.instance.badHygieneDone = true;
                   break;
                   
                   case STAT_TYPE.LAY_LOW:
                         theTooltip.theType = Tooltip.TIP_TYPE.TYPE_LAYLOW;
                         theImage.sprite = layingLowSprite;
                         StatIconManager.instance.layingLowDone = true;
                   break;
                   
                   case STAT_TYPE.SICK:
                         theTooltip.theType = Tooltip.TIP_TYPE.TYPE_SICK;
                         theImage.sprite = sickSprite;
                         StatIconManager.instance.sickDone = true;
                   break;
                   
                   case STAT_TYPE.EXPOSED:
                         theTooltip.theType = Tooltip.TIP_TYPE.TYPE_EXPOSED;
                         theImage.sprite = exposedSprite;
                         StatIconManager.instance.exposedDone = true;
                   break;
                   
                   
                   case STAT_TYPE.DRUNK:
                         theTooltip.theType = Tooltip.TIP_TYPE.TYPE_DRUNK;
                         theImage.sprite = drunkSprite;
                         StatIconManager.instance.drunkDone = true;
                   break;
                   
                   case STAT_TYPE.RAIN:
                         theTooltip.theType = Tooltip.TIP_TYPE.TYPE_RAIN;
                         theImage.sprite = rainSprite;
                         StatIconManager.instance.rainDone = true;
                   break;
                   
                   case STAT_TYPE.DOG_HUNGRY:
                         theTooltip.theType = Tooltip.TIP_TYPE.TYPE_DOG_HUNGRY;
                         theImage.sprite = dogHungerSprite;
                        StatIconManager.instance.dogHungerDone = true;
                   break;
                   
                   case STAT_TYPE.BEGGING_WARNING:
                          theTooltip.theType = Tooltip.TIP_TYPE.TYPE_POLICEWARNING;
                         theImage.sprite = crimeSprite;
                          StatIconManager.instance.begWarningDone = true;
                   break;
                   
                   // DEO, COFFEE, SANITIZER, WARMED, ILL_NEGATE, ILL_PREVENT and LIBRARY_BOOK are
                   // the cases marked good, so their flash is green.
                   case STAT_TYPE.DEO:
                         theTooltip.theType = Tooltip.TIP_TYPE.TYPE_DEO;
                         theImage.sprite = deoSprite;
                         StatIconManager.instance.deoDone = true;
                         isGoodEffect = true;
                   break;
                   
                   case STAT_TYPE.COFFEE:
                         theTooltip.theType = Tooltip.TIP_TYPE.COFFEE_STATUS;
                         theImage.sprite = coffeeSprite;
                         StatIconManager.instance.coffeeDone = true;

                         isGoodEffect = true;
                   break;
                   
                   case STAT_TYPE.SANITIZER:
                         theTooltip.theType = Tooltip.TIP_TYPE.SANITIZER_STATUS;
                         theImage.sprite = sanitizerSprite;
                         StatIconManager.instance.sanitizerDone = true;

                         isGoodEffect = true;
                   break;
                   
                   
                   case STAT_TYPE.WARMED:
                         theTooltip.theType = Tooltip.TIP_TYPE.WARMED;
                         theImage.sprite = warmedSprite;
                         StatIconManager.instance.warmedDone = true;
                   
                         isGoodEffect = true;
                   break;

                
                case STAT_TYPE.ILL_NEGATE:
                      theTooltip.theType = Tooltip.TIP_TYPE.ILL_NEGATE;
                      theImage.sprite = illNegateSprite;
                   StatIconManager.instance.illNegateDone = true;
                         isGoodEffect = true;
                      break;

                case STAT_TYPE.ILL_PREVENT:
                      theTooltip.theType = Tooltip.TIP_TYPE.ILL_PREVENT;
                      theImage.sprite = illPreventSprite;
                   StatIconManager.instance.illPreventDone = true;
                         isGoodEffect = true;
                      break;

                case STAT_TYPE.BRAIN_DRAIN:
                       theTooltip.theType = Tooltip.TIP_TYPE.BRAIN_DRAIN;
                       theImage.sprite = brainDrainSprite;
                       StatIconManager.instance.brainDrainDone = true;
                break;

                // The tooltip follows the book effect LibraryMenu currently holds, while the
                // sprite is the same for every book. An effect not listed here leaves the tooltip
                // type as it was.
                case STAT_TYPE.LIBRARY_BOOK:
                    switch (LibraryMenu.instance.currentBookEffect)
                    {

                        case BOOK_EFFECTS.CONCENTRATION:                  
                               theTooltip.theType = Tooltip.TIP_TYPE.LIBRARY_CONCENTRATION;
                              break;

                        case BOOK_EFFECTS.IDEALISM:
                               theTooltip.theType = Tooltip.TIP_TYPE.LIBRARY_IDEALISM;
                               break;

                        case BOOK_EFFECTS.INSPIRATION:
                               theTooltip.theType = Tooltip.TIP_TYPE.LIBRARY_INSPIRATION;
                               break;

                        case BOOK_EFFECTS.MUSIC_THEORY:
                               theTooltip.theType = Tooltip.TIP_TYPE.LIBRARY_MUSIC_THEORY;
                               break;

                        case BOOK_EFFECTS.PEOPLE_SKILLS:
                               theTooltip.theType = Tooltip.TIP_TYPE.LIBRARY_PEOPLE_SKILLS;
                               break;

                        case BOOK_EFFECTS.REALISM:
                               theTooltip.theType = Tooltip.TIP_TYPE.LIBRARY_REALISM;
                               break;

                        case BOOK_EFFECTS.SCRAP_MASTER:
                               theTooltip.theType = Tooltip.TIP_TYPE.LIBRARY_SCRAP_MASTER;
                               break;

                        case BOOK_EFFECTS.SURVIVAL_SKILLS:
                               theTooltip.theType = Tooltip.TIP_TYPE.LIBRARY_SURVIVAL_SKILLS;
                                 break;

                       
                    }
                    theImage.sprite = libraryBookSprite;
                    StatIconManager.instance.libraryDone = true;
                    isGoodEffect = true;
                    break;
           }
           
            // currentPulseColour is read later by DoFlash, so it must be set before the flash
            // starts.
            if(isGoodEffect){
                  currentPulseColour = Color.green;
            }

           // Snapping back to origPos and unit scale means each new punch starts from the resting
           // transform, not from where an interrupted punch left off.
           transform.localPosition = origPos;

            isShowing = true;
            theImage.enabled = true;
            theCollider.enabled = true;
            
            // Stops any running iTween on this object so the new punches don't overlap an earlier
            // one.
            iTween.Stop(this.gameObject);
            
            transform.localScale = Vector3.one;
            // The scale punch and the downward position punch start together and last 1.65 and
            // 2.15 seconds.
            iTween.PunchScale(this.gameObject, new Vector3(1.085f, 1.085f, 1.085f), 1.65f);
            
           iTween.PunchPosition(this.gameObject, new Vector3(0,-0.9f,0), 2.15f);
           
           // Clears any tint left from an earlier flash or pulse so the new flash starts from
           // white.
           theImage.color = Color.white;

          
          
          // A coroutine can't be started on an inactive object, so when the icon is inactive in
          // the hierarchy the flash is retried through CheckToDoFlash.
          if(gameObject.activeInHierarchy){
                StartCoroutine("DoFlash");
          }else{
                Invoke("CheckToDoFlash", 1f);
          
          }
         
      }

     /// <summary>
     /// Checks once a second and starts the flash once the object is active. It keeps rescheduling
     /// itself for as long as the object stays inactive.
     /// </summary>
     void CheckToDoFlash(){
                
                if(gameObject.activeInHierarchy){
                    StartCoroutine("DoFlash");
                 }else{
                     Invoke("CheckToDoFlash", 1f);
                          
                }
     }
      
      /// <summary>
      /// Endless pulse for lasting bad effects, always toward red regardless of currentPulseColour.
      /// Each half takes about half a second because t advances by twice the frame time. At the end
      /// it starts a fresh copy of itself, so it runs until StopAllCoroutines in Hide.
      /// </summary>
      IEnumerator DoPulse(){
      
             Color theOrigColor = Color.white;
      
            for(float t = 0; t < 1; t+=Time.deltaTime * 2){
                  
                  theImage.color = Color.Lerp(theOrigColor, Color.red, t);
                     
                  yield return null;
            }
            
            
            for(float t = 0; t < 1; t+=Time.deltaTime * 2){
                  
                  // Lerping from the current colour rather than a fixed start eases back toward
                  // white, closing a growing share of the remaining gap each frame.
                  theImage.color = Color.Lerp(theImage.color, theOrigColor, t);
                     
                  yield return null;
            }
       
             StartCoroutine("DoPulse");
      }
      
      
      /// <summary>
      /// Blinks three times toward currentPulseColour, each blink slower than the last. At rates of
      /// 12, 8, 4 and 1 times the frame time, the rises take about 1/12, 1/8 and 1/4 of a second
      /// and the fades about 1/12, 1/4 and 1 second, roughly 1.8 seconds in all.
      /// </summary>
      IEnumerator DoFlash(){
            
            theImage.color = Color.white;
            
            Color theOrigColor = Color.white;
            
            for(float t = 0; t < 1; t+=Time.deltaTime * 12){
                  
                  theImage.color = Color.Lerp(theOrigColor, currentPulseColour, t);
                     
                  yield return null;
            }
            
            
            for(float t = 0; t < 1; t+=Time.deltaTime * 12){
                  
                  theImage.color = Color.Lerp(theImage.color, theOrigColor, t);
                     
                  yield return null;
            }
            
            for(float t = 0; t < 1; t+=Time.deltaTime * 8){
                  
                  theImage.color = Color.Lerp(theOrigColor, currentPulseColour, t);
                     
                  yield return null;
            }
            
            
            for(float t = 0; t < 1; t+=Time.deltaTime * 4){
                  
                  theImage.color = Color.Lerp(theImage.color, theOrigColor, t);
                     
                  yield return null;
            }
            
            for(float t = 0; t < 1; t+=Time.deltaTime * 4){
                  
                  theImage.color = Color.Lerp(theOrigColor, currentPulseColour, t);
                     
                  yield return null;
            }
            
            
            for(float t = 0; t < 1; t+=Time.deltaTime * 1){
                  
                  theImage.color = Color.Lerp(theImage.color, theOrigColor, t);
                     
                  yield return null;
            }
            
             // Only BRAIN_DRAIN, RAIN, EXPOSED and HUNGRY go on to pulse. The active check again
             // avoids starting a coroutine on an inactive object.
             if(gameObject.activeInHierarchy){
             
                   if(thisType == STAT_TYPE.BRAIN_DRAIN || thisType == STAT_TYPE.RAIN || thisType == STAT_TYPE.EXPOSED || thisType == STAT_TYPE.HUNGRY){
                         StartCoroutine("DoPulse");
                   }
             }
      }
      
      
      /// <summary>
      /// Each flag cleared here mirrors the one ShowIcon set for the same type. MANIC and
      /// DEPRESSIVE both clear bipolarDone.
      /// </summary>
      public void Hide(){
      
            isShowing = false;
            
            theImage.enabled = false;
            theTooltip.enabled = false;
            theCollider.enabled = false;
            
            if(thisType == STAT_TYPE.MANIC){
                  StatIconManager.instance.bipolarDone = false;
            }
            
            if(thisType == STAT_TYPE.DEPRESSIVE){
                  StatIconManager.instance.bipolarDone = false;
            }

            if(thisType == STAT_TYPE.EXPOSED){
                  StatIconManager.instance.exposedDone = false;
            }
            
            if(thisType == STAT_TYPE.HUNGRY){
                  StatIconManager.instance.hungerDone = false;
            }
            
            if(thisType == STAT_TYPE.SICK){
                  StatIconManager.instance.sickDone = false;
            }
            
            if(thisType == STAT_TYPE.DRUNK){
                  StatIconManager.instance.drunkDone = false;
            }
            
            if(thisType == STAT_TYPE.RAIN){
                  StatIconManager.instance.rainDone = false;
            }
            
            if(thisType == STAT_TYPE.LAY_LOW){
                  StatIconManager.instance.layingLowDone = false;
            }
            
            if(thisType == STAT_TYPE.BEGGING_WARNING){
                  StatIconManager.instance.begWarningDone = false;
            }
            
            if(thisType == STAT_TYPE.DOG_HUNGRY){
                  StatIconManager.instance.dogHungerDone = false;
            }
            
            if(thisType == STAT_TYPE.BAD_HYGIENE){
                  StatIconManager.instance.badHygieneDone = false;
            }
            
            if(thisType == STAT_TYPE.DEO){
                  StatIconManager.instance.deoDone = false;
            }
            
            if(thisType == STAT_TYPE.COFFEE){
                  StatIconManager.instance.coffeeDone = false;
            }
            
            if(thisType == STAT_TYPE.SANITIZER){
                  StatIconManager.instance.sanitizerDone = false;
            }
            
            
            if(thisType == STAT_TYPE.WARMED){
                  StatIconManager.instance.warmedDone = false;
            }

          if(thisType == STAT_TYPE.ILL_NEGATE){
                StatIconManager.instance.illNegateDone = false;
          }

          if(thisType == STAT_TYPE.ILL_PREVENT){
                StatIconManager.instance.illPreventDone = false;
          }


            if (thisType == STAT_TYPE.BRAIN_DRAIN)
            {
                StatIconManager.instance.brainDrainDone = false;
            }

            if (thisType == STAT_TYPE.LIBRARY_BOOK)
            {
                StatIconManager.instance.libraryDone = false;
            }

            if (thisType == STAT_TYPE.PEP_DRINK)
            {
                  StatIconManager.instance.pepDrinkDone = false;
            }

            if (thisType == STAT_TYPE.PERIOD)
            {
                  StatIconManager.instance.periodDone = false;
            }



            // Reset only after the flag checks above, which all read thisType.
            thisType = STAT_TYPE.NOTHING;
            
           theImage.color = Color.white;
            
            // Ends DoFlash and any self-restarting DoPulse; without this the pulse would keep
            // recolouring the hidden icon.
            StopAllCoroutines();
      }
}
