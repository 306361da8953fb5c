/*
 * Fades a UI CanvasGroup in or out, turning raycast blocking on or off with it, and can also
 * shrink the object's width to zero while fading. fadeHandler and panelFadeHandler pick a
 * direction from the current state. fadeIn, fadeOut and FadeWithWait set startAlpha and endAlpha,
 * then start the shared FadeInOut coroutine, which reads those fields and sets isCorutineRunning
 * while it runs. A fade begun through panelFadeHandler ends by clearing isTransitioning on the
 * GalvoDexAppPanels of the root object, and FadeOutWithWait pauses the sibling
 * GalvoDexUIHeaderFooterFader while it animates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RenderSharp;

[System.Serializable]
public class GalvoDexAndroidFade : MonoBehaviour 
{

		private CanvasGroup thisCanvasGroup; 
		private float closeEnough ;
		private float startAlpha ;
		private float endAlpha ;
		public float timeToFade ;
		private bool isCorutineRunning ;
		private bool isVisible ;
		/// <summary>
		/// When true, a finished fade-out keeps the object active and only stops raycast blocking;
		/// otherwise the GameObject is deactivated.
		/// </summary>
		public bool isOnlyVisualFade ;
		private GalvoDexAppPanels panels ;
		private bool isPanelTransition ;
		private Vector3 tempVec3 ;

		public GalvoDexAndroidFade() 
		{
			this.closeEnough = 0.2f ;
		}

		public void Awake() 
		{
			this.thisCanvasGroup = this.gameObject.GetComponent<CanvasGroup>();
		}

		public void Start() 
		{
			this.panels = this.gameObject.transform.root.GetComponent<GalvoDexAppPanels>();
		}

		/// <summary>
		/// Leaves the panel opaque and blocking, which checkIfItsVisible reads as visible, so the
		/// next fadeHandler call fades it out.
		/// </summary>
		public void InitBaseState() 
		{
			this.thisCanvasGroup.transform.gameObject.SetActive(true);
			this.startAlpha = 1 ;
			this.endAlpha = 0 ;
			this.thisCanvasGroup.blocksRaycasts = true ;
			this.thisCanvasGroup.alpha = 1 ;
		}

		public void panelFadeHandler() 
		{
			this.isPanelTransition = true ;
			this.fadeHandler();
		}

		public void fadeHandler() 
		{
			// Only this entry point checks the flag, and a request made during a fade is dropped.
			if (this.isCorutineRunning) return ; 
			
			this.checkIfItsVisible();
			
			if (this.isVisible) 
			{
				this.fadeOut();
			}
			else
			{
				this.fadeIn();
			}
		}

		public void FadeWithWait(int time) 
		{
			this.StartCoroutine(this.FadeWithWaitRoutine(time));
		}

		public void FadeOutWithWait() 
		{
			this.StartCoroutine(this.FadeOutWithWaitRoutine());
		}

		private IEnumerator FadeWithWaitRoutine(int time) 
		{
			this.startAlpha = 0 ;
			this.endAlpha = 1 ;
			this.StartCoroutine(this.FadeInOut(this.timeToFade));
			this.thisCanvasGroup.blocksRaycasts = true ;

			yield return new WaitForSeconds(time);

			// Fades out only if the panel is still fully opaque and blocking after the wait.
			this.checkIfItsVisible();

			if (this.isVisible) 
			{
				this.endAlpha = 0 ;
				this.startAlpha = 1 ;
				this.thisCanvasGroup.blocksRaycasts = false ;
				this.StartCoroutine(this.FadeInOut(this.timeToFade));
			}
		}

		private IEnumerator FadeOutWithWaitRoutine()
		{
				GalvoDexUIHeaderFooterFader footerFader = this.GetComponent<GalvoDexUIHeaderFooterFader>();
				float elapsedTime = 0.0f;

				footerFader.SetFadeAllowed(false);

				this.isVisible = true ;

				while ((!this.checkIfItsCloseEnough(0.000001f, this.transform.localScale.x, 0))) {

						this.tempVec3 = this.transform.localScale;
						// SmoothStep clamps its input, so once elapsedTime passes timeToFade this
						// gives exactly 0, which is what lets the 0.000001 tolerance end the loop.
						this.tempVec3.x = Mathf.Lerp(1f,0f, Mathf.SmoothStep(1.0f, 0.0f, Mathf.SmoothStep(1.0f,0.0f, elapsedTime / this.timeToFade)));
						this.transform.localScale = this.tempVec3 ;
						this.thisCanvasGroup.alpha = Mathf.Lerp(1f,0f, Mathf.SmoothStep(1.0f, 0.0f, Mathf.SmoothStep(1.0f,0.0f, elapsedTime / this.timeToFade)));

						elapsedTime += Time.deltaTime;

						yield return null ;
				}

				footerFader.SetFadeAllowed(true);
				// Width is reset to full size while alpha stays at 0.
				this.tempVec3 = this.transform.localScale;
				this.tempVec3.x = 1.0f;
				this.transform.localScale = this.tempVec3 ;
		}

		public void fadeOut() 
		{
			this.checkIfItsVisible() ;

			if (this.isVisible) 
			{
				this.endAlpha = 0 ;
				this.startAlpha = 1 ;
				this.thisCanvasGroup.blocksRaycasts = false ;
				if (this.gameObject.activeInHierarchy) this.StartCoroutine(this.FadeInOut(this.timeToFade));
			}
		}

		public void fadeIn() 
		{
			this.startAlpha = 0 ;
			this.endAlpha = 1 ;
			this.StartCoroutine(this.FadeInOut(this.timeToFade));
			this.thisCanvasGroup.blocksRaycasts = true ;
		}

		private IEnumerator FadeInOut(float timeToFadeIn) 
		{
			this.isCorutineRunning = true ;

				float elapsedTime = 0.0f;

				this.timeToFade = timeToFadeIn ;
				this.thisCanvasGroup = this.gameObject.GetComponent<CanvasGroup>();

				while ((!this.checkIfItsCloseEnough(this.closeEnough, this.thisCanvasGroup.alpha, this.endAlpha))) {

						// The loop stops within closeEnough of the target: with timeToFade 1 and
						// closeEnough 0.2, a fade-out stops at alpha 0.2 after about 0.8 s and is
						// then snapped to 0.
						this.thisCanvasGroup.alpha = Mathf.Lerp(this.startAlpha,this.endAlpha, elapsedTime / this.timeToFade);

						elapsedTime += Time.deltaTime;

						yield return null ;
				}

				this.thisCanvasGroup.alpha = this.endAlpha ;

				this.isCorutineRunning = false ;

				if (this.thisCanvasGroup.alpha == 0 && !this.isOnlyVisualFade) this.gameObject.SetActive(false);
				else if (this.thisCanvasGroup.alpha == 0 && this.isOnlyVisualFade) this.thisCanvasGroup.blocksRaycasts = false ;

			// ha váltóanimációban van, átállítani

				if (this.isPanelTransition) 
				{
					// The access is wrapped because panels comes from Start and may be unset; a
					// failure is logged and isPanelTransition is cleared either way.
					try
					{
					this.panels.isTransitioning = false ;
					}
					catch (System.Exception)
					{
						RenderSharp.Debug.Log("még nincs beállítva");
					}
					this.isPanelTransition = false ;
				}
				
		}

		private void checkIfItsVisible() 
		{
			bool expectedValue = true ;
			
			this.thisCanvasGroup = this.gameObject.GetComponent<CanvasGroup>();
			
			// Any alpha between 0 and 1, as during a fade, counts as hidden.
			if (this.thisCanvasGroup.alpha == 1 && this.thisCanvasGroup.blocksRaycasts == expectedValue) 
			{
				this.isVisible = true ;
			}
			else 
			{
				this.isVisible = false ;
			}
		}

		private bool checkIfItsCloseEnough(float range, float number, float expected) 
		{
			return !(number > expected + range || number< expected - range) ;
		}
}
