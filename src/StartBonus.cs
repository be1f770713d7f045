/*
 * Offers the player a one-time choice of three different starting bonuses in a popup. Enabling the
 * object marks the popup as showing, rolls the three bonuses and plays a sound. CreateStartBonus
 * rerolls until no two buttons match, and SetupButtonUI fills each button's icon and label and
 * records its type in currentStartBonuses. A button press looks up the recorded type and hands it
 * to GiveReward, which calls one of the reward methods before the popup closes. GameManager's
 * startBonusDone flag lets only the first press pay out.
 */
using UnityEngine;
using UnityEngine.UI;


public class StartBonus : MonoBehaviour {

       
         public GameObject[] buttonObjects;
         public Text[] buttonTexts;
         public Image[] buttonIcons;
         /// <summary>
         /// Bonus type shown on each button, indexed like buttonObjects. SetupButtonUI writes it
         /// and ButtonPress reads it, so its three slots line up with three buttons.
         /// </summary>
         private StartBonusTypes[] currentStartBonuses;


         /// <summary>
         /// One icon per bonus type, copied into buttonIcons by SetupButtonUI.
         /// </summary>
         public Sprite survivalKitIcon;
         public Sprite perkIcon;
         public Sprite foodIcon;
         public Sprite utilityIcon;
         public Sprite cashIcon;
         public Sprite permItemIcon;
         
         /// <summary>
         /// Runs each time the object is enabled, so every showing rolls a fresh set of full-range
         /// bonuses.
         /// </summary>
         void OnEnable(){
         
               Popup.isShowing = true;
               CreateStartBonus(false);
               MusicManager.theMusicManager.DoPerkSound();
         }
         
         
         /// <summary>
         /// When isCrap is true, only rolls 0 to 2 occur. With three buttons that must differ, the
         /// result is then CASH, FOOD and UTILITY in some order.
         /// </summary>
         public void CreateStartBonus(bool isCrap){
         
              // Seeding all three slots with FOOD makes the while condition true, so the roll runs
              // at least once.
              currentStartBonuses = new StartBonusTypes[3];
              currentStartBonuses[0] = StartBonusTypes.FOOD;
              currentStartBonuses[1] = StartBonusTypes.FOOD;
              currentStartBonuses[2] = StartBonusTypes.FOOD;
         
         
              // Rerolls every button together until all three stored types differ. SetupButtonUI
              // writes each choice back into currentStartBonuses, and that write-back is what lets
              // the loop end.
              while(currentStartBonuses[0] == currentStartBonuses[1] || currentStartBonuses[0] == currentStartBonuses[2] || currentStartBonuses[1] == currentStartBonuses[2]){
                    
                    for( int i =0; i < buttonObjects.Length; i++){
                          // Random.Range with int arguments excludes the upper bound, giving 0 to
                          // 6. A 6 matches no case and falls to default, so CASH comes from two of
                          // the seven values.
                          int rand = Random.Range(0,7);
                          
                          if(isCrap){
                                rand = Random.Range(0,3);
                          }
                          StartBonusTypes theType;
                        switch(rand){
                              case 0:
                              default:
                                    theType = StartBonusTypes.CASH;
                                    break;
                              
                              case 1:
                                    theType = StartBonusTypes.FOOD;
                              
                                    break;
                              
                              case 2:
                                    theType = StartBonusTypes.UTILITY;
                              
                                    break;

                              case 3:
                                    theType = StartBonusTypes.SURVIVAL_KIT;
                                    break;
                              
                              case 4:
                                    theType = StartBonusTypes.PERK;
                                    break;
                              
                              case 5:
                                    theType = StartBonusTypes.PERM_ITEM;
                                    break;
                        }
                          SetupButtonUI(buttonObjects[i],theType);
                    }
              }
         
         
              
         }
         
         /// <summary>
         /// Closes the shared popup and then starts the tutorial through TutorialManager.
         /// </summary>
         void Hide(){
               
               Popup.thePopup.Hide();
               TutorialManager.instance.YesTutorial();
         }
         /// <summary>
         /// buttonID indexes currentStartBonuses, so it must be 0 to 2. The flag is set before the
         /// reward is given, so any later press in the same game returns at once.
         /// </summary>
         public void ButtonPress(int buttonID){

               if(GameManager.theGameManager.startBonusDone)
                     return;

               GameManager.theGameManager.startBonusDone = true;

               GiveReward(currentStartBonuses[buttonID]);
               Hide();
         }
         
         /// <summary>
         /// Maps the chosen type to its reward method, with one case per bonus type.
         /// </summary>
         void GiveReward(StartBonusTypes bonusType){
              
              switch(bonusType){
                    case StartBonusTypes.CASH:
                          CashReward();
                          break;
                    
                    case StartBonusTypes.FOOD:
                          FoodReward();
                          break;
                  
                  case StartBonusTypes.PERK:
                        PerkReward();
                        break;

                  case StartBonusTypes.PERM_ITEM:
                        PermReward();
                        break;
                  
                     case StartBonusTypes.SURVIVAL_KIT:
                          SurvivalReward();
                          break;
                          
                    case StartBonusTypes.UTILITY:
                          UtilityReward();
                          break;
              }
              
         }
         
         /// <summary>
         /// Adds one each of three food items.
         /// </summary>
         void FoodReward(){
               
               InventoryManager.instance.AddItemToInventory(ITEM_TYPES.SANDWICH, 1);
               InventoryManager.instance.AddItemToInventory(ITEM_TYPES.CHOCOLATE, 1);
               InventoryManager.instance.AddItemToInventory(ITEM_TYPES.BREAD_LOAF, 1);
         }
         
         /// <summary>
         /// Gives 4 cash through Tramp.
         /// </summary>
         void CashReward(){
                Tramp.theTramp.giveCash(4);
         }
         
         /// <summary>
         /// Adds one each of three utility items.
         /// </summary>
         void UtilityReward(){

               InventoryManager.instance.AddItemToInventory(ITEM_TYPES.COFFEE, 1);
               InventoryManager.instance.AddItemToInventory(ITEM_TYPES.DEODORANT, 1);
               InventoryManager.instance.AddItemToInventory(ITEM_TYPES.VITAMINS, 1);
         }
         
         /// <summary>
         /// Adds one each of four items.
         /// </summary>
         void SurvivalReward(){

               InventoryManager.instance.AddItemToInventory(ITEM_TYPES.PILLS, 1);
               InventoryManager.instance.AddItemToInventory(ITEM_TYPES.MEALDEAL, 1);
               InventoryManager.instance.AddItemToInventory(ITEM_TYPES.HOT_CHOC, 1);

               InventoryManager.instance.AddItemToInventory(ITEM_TYPES.FRUIT, 1);
         }

         /// <summary>
         /// Which perk or permanent item is given is decided by GameManager and InventoryManager,
         /// not here.
         /// </summary>
         void PerkReward(){
               GameManager.theGameManager.AwardStartBonusPerk();
         }
         void PermReward(){
               InventoryManager.instance.AwardStartBonusItem();
         }

         /// <summary>
         /// Finds the button's index by reference comparison. If the object is not in
         /// buttonObjects, theID stays 0 and the first button's slot is overwritten.
         /// </summary>
         void SetupButtonUI(GameObject theButtonObject, StartBonusTypes theBonusType){
         
               int theID = 0;
         
               for(int i=0; i < buttonObjects.Length; i++){
                     if(buttonObjects[i] == theButtonObject){
                           theID = i;
                     }
               }
         
               switch(theBonusType)
               {
                     case StartBonusTypes.CASH:
                           buttonIcons[theID].sprite = cashIcon;
                           buttonTexts[theID].text = "施舍零钱";
                           break;
                     case StartBonusTypes.FOOD:
                           buttonIcons[theID].sprite = foodIcon;
                         buttonTexts[theID].text = "物资";
                           break;
                     case StartBonusTypes.PERK:
                           buttonIcons[theID].sprite = perkIcon;
                     buttonTexts[theID].text = "街头\n教训";
                           break;
                     case StartBonusTypes.PERM_ITEM:
                           buttonIcons[theID].sprite = permItemIcon;
                     buttonTexts[theID].text = "准备充分";
                           break;
                     case StartBonusTypes.SURVIVAL_KIT:
                           buttonIcons[theID].sprite = survivalKitIcon;
                     buttonTexts[theID].text = "救生包";
                           break;
                     case StartBonusTypes.UTILITY:
                           buttonIcons[theID].sprite = utilityIcon;
                     buttonTexts[theID].text = "实用工具包";
                           break;
               }

               // Recording the type here lets CreateStartBonus's loop detect duplicates and lets
               // ButtonPress pay the matching reward.
               currentStartBonuses[theID] = theBonusType;
               
               // Makes the button visible once its icon and label are set.
               buttonObjects[theID].SetActive(true);
         
         }

}
