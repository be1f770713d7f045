/*
 * Shows the shared tooltip of type theType while the pointer hovers, hiding it on exit.
 */
using UnityEngine;

public class TooltipObject : MonoBehaviour {

      public Tooltip.TIP_TYPE theType;

      void Start () {
	
	}
      
      void OnMouseOver(){
      
            Tooltip.theTooltip.ShowTip(theType);
      }
      
      void OnMouseExit(){
      
            Tooltip.theTooltip.Hide();
      }

      
      
}
