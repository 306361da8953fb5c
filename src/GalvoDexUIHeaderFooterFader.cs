/*
 * On each FixedUpdate, fades a header or footer CanvasGroup by how far a ScrollRect has been
 * scrolled. It also keeps two GalvoDexAndroidFloat elements, backGround and button, in or out of
 * view to match. It does nothing while a search is active and hides the group when the active view
 * holds three or fewer children.
 */
using UnityEngine;

[System.Serializable]
public class GalvoDexUIHeaderFooterFader : MonoBehaviour 
{
     public	GameObject targetUIElement;
     public	UnityEngine.UI.ScrollRect targetScrollRect;

     public	Vector2 fadeMinMax = new Vector2(0.0F, 1.0F);
     public	bool isVisibleInLastPage = false;

     public	float scrollValue = 0.0f;

     public	int numberOfTiles = 0;

     public	float imageAlpha = 0.0f;
     public	float canvasAlpha = 0.0f;

      private bool isVisibleInCurrentPage = false;

      private bool isTrueOne = false;

      public CanvasGroup thisCanvas = null;

      private int childCount;

      public bool fadeAllowed = true;

      public GameObject backGround;
      public GameObject button;

      public float alphaTreshold ;

     public void OnEnable() 
     {
       // targetUIElement must be assigned before the component is enabled and must carry the
       // ScrollRect.
       this.targetScrollRect = this.targetUIElement.GetComponent<UnityEngine.UI.ScrollRect>();
       this.thisCanvas = this.GetComponent<CanvasGroup>();
     }

     public void Start() 
     {  
     }
      
     public void FixedUpdate() {
      if (app.controller) 
      {
        if (app.controller.searchActive) return ; 
      } 

       if (this.targetUIElement && this.targetScrollRect)
       {  
      
        this.scrollValue = this.targetScrollRect.verticalNormalizedPosition ;
        this.numberOfTiles = app.manager.GetNumberOfTiles() ;

        this.isVisibleInCurrentPage = (this.isVisibleInLastPage ? true : !app.manager.isLastPage && !app.controller.searchActive);
      

          // A position of exactly 1 counts as 1 only if the last value outside 0.2–0.8 was at
          // least 0.8; otherwise it reads as 0.
          if (this.scrollValue == 0 || (this.scrollValue == 1 && !this.isTrueOne))  this.scrollValue = 0 ;

          if (this.scrollValue >= 0.8f) this.isTrueOne = true ;
          if (this.scrollValue <= 0.2f) this.isTrueOne = false ;

          if (this.scrollValue <= 0) this.scrollValue = 0 ;
          
        childCount = 0 ;

        if (app.views.activeView != null && app.views.activeView.holder && app.views.activeView.holder.transform) 
        {
          childCount = app.views.activeView.holder.transform.childCount ;
        }

        if (this.thisCanvas && childCount > 3 && this.scrollValue >= 0)
        {
          // With fadeAllowed false, the alpha, the raycasts and the floats are left untouched.
          if (this.fadeAllowed) 
          {
            this.thisCanvas.blocksRaycasts = true ;
            // Maps the scroll value linearly onto alpha between fadeMinMax.x and fadeMinMax.y:
            // with (0.2, 0.6), a value of 0.4 gives alpha 0.5, values at or below 0.2 give 1, and
            // values at or above 0.6 give 0.
            this.thisCanvas.alpha = 1f-Mathf.Clamp((this.scrollValue - this.fadeMinMax.x) * (1/(this.fadeMinMax.y - this.fadeMinMax.x)), 0.0f, 1.0f);


            if (this.thisCanvas.alpha <= this.alphaTreshold)
            {
              // Both float elements must be in the same state before either moves, so they stay
              // paired.
              if (this.backGround && this.button && this.backGround.GetComponent<GalvoDexAndroidFloat>().isVisible && this.button.GetComponent<GalvoDexAndroidFloat>().isVisible) 
              {
                this.backGround.GetComponent<GalvoDexAndroidFloat>().floatOut();
                this.button.GetComponent<GalvoDexAndroidFloat>().floatOut();
              }
            }  
            else 
            {
              if (this.backGround && this.button && !this.backGround.GetComponent<GalvoDexAndroidFloat>().isVisible && !this.button.GetComponent<GalvoDexAndroidFloat>().isVisible) 
              {
                this.backGround.GetComponent<GalvoDexAndroidFloat>().floatIn();
                this.button.GetComponent<GalvoDexAndroidFloat>().floatIn();
              }
            }
          }      
        }
        else 
        {
            // With three or fewer children in the active view's holder, the group is hidden and
            // stops blocking input.
            this.thisCanvas.alpha = 0.0f ;
            this.thisCanvas.blocksRaycasts = false ;
        }
       }
      }

      /// <summary>
      /// Called by GalvoDexAndroidFade while it animates this object, so the scroll fade does not
      /// fight its alpha.
      /// </summary>
      public void SetFadeAllowed(bool b) { this.fadeAllowed = b ; }
}
