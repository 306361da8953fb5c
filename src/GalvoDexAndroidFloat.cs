/*
 * Slides a UI element on or off screen along x, or along y when isVerticalFloat is set, easing
 * between a start and an end coordinate. Start records the resting coordinates. floatIn jumps the
 * element to a fixed off-screen value and moves it to rest, and floatOut moves it back out; both
 * pass the work to the MoveToPosition coroutine through the start and end fields. A horizontal
 * element that has slid out is deactivated and returned to its saved start x, and the public
 * isVisible flag is read by GalvoDexUIHeaderFooterFader.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GalvoDexAndroidFloat : MonoBehaviour 
{
		public	float timeToFade ;
		public	bool isLeftSide;
		public	bool isUpSide;
		public	bool isVisible ;
		public	bool isVerticalFloat ;

		/// <summary>
		/// The rounded x must equal this exactly, so a fractional value never reads as visible.
		/// </summary>
		public	float visiblePosition ;
		private	float visibleYPosition ;
		public  float startPosition ;
		public  float startYPosition ;
		public	float endPosition ;
		public  float endYPosition ;
		private float startPositionSave ;
		private float startYPositionSave ;
		private float endPositionSave ;
		private float endYPositionSave ;

		private float closeEnough ;
		private	bool isCorutineRunning;
		private GalvoDexAppPanels panels ;
		private bool isPanelTransition ;
		private Vector3 tempVec3 ;

		public GalvoDexAndroidFloat() 
		{
			this.isLeftSide = true;
			this.isUpSide = true;
			this.closeEnough = 0.2f ;
		}

		public void Start() 
		{
			this.panels = this.gameObject.transform.root.GetComponent<GalvoDexAppPanels>();

			if (!this.isVerticalFloat)
			{
				this.tempVec3 = this.gameObject.transform.localPosition;
				this.tempVec3.x = this.startPosition;
				this.gameObject.transform.localPosition = this.tempVec3;
				// These saved values survive floatOut's swap of startPosition and endPosition, and
				// endPositionSave is the target every floatIn returns to.
				this.startPositionSave = this.startPosition ;
				this.endPositionSave = this.endPosition ;
			}
			else
			{
				this.startYPositionSave = this.startYPosition;
				this.endYPosition = this.startYPosition;
				// The y the element sits at when Start runs becomes its resting position, the
				// target of every vertical floatIn.
				this.endYPositionSave = this.gameObject.transform.localPosition.y;
			}
		}

		public void floatHandler() 
		{
			if (this.isCorutineRunning) return ; 
			
			this.checkIfItsVisible();
			
			if (this.isVisible) 
			{
				this.floatOut();
			}
			else
			{
				this.floatIn();
			}
		}

		public void floatOut() 
		{
			if (!this.isVerticalFloat)
			{
				this.checkIfItsVisible();

				if (this.gameObject.activeSelf && this.isVisible) 
				{
					// Swapping turns the last inward move around, so it runs from the resting x
					// back to the off-screen x that floatIn set.
					float save = this.endPosition ;
					this.endPosition = this.startPosition ;
					this.startPosition = save ;
				
				
					this.StartCoroutine(this.MoveToPosition(this.timeToFade));
				}
				this.isVisible = false ;
			}
			else
			{
				if (this.gameObject.activeSelf && this.isVisible) 
				{
					// Moves from the current y to the off-screen y set by the last floatIn; unlike
					// the horizontal branch, this relies on isVisible instead of re-measuring.
					this.endYPosition = this.startYPosition ;
					this.startYPosition = this.gameObject.transform.localPosition.y ;
				
				
					this.StartCoroutine(this.MoveToPosition(this.timeToFade));
				}
				this.isVisible = false ;
			}
		}

		public void panelFloatHandler() 
		{
			this.isPanelTransition = true ;
			this.floatHandler();
		}

		public void floatIn() 
		{
			this.tempVec3 = this.transform.localPosition ;

			if (this.gameObject.activeSelf && !this.isVerticalFloat) 
			{
				if (this.isLeftSide) 
				{
					this.tempVec3.x = -4500;
					this.startPosition = -4500 ;
				}
				else
				{
					this.tempVec3.x = 4500;
					this.startPosition = 4500 ;
				}

				this.transform.localPosition = this.tempVec3 ;
				this.endPosition = this.endPositionSave ;
			 	this.StartCoroutine(this.MoveToPosition(this.timeToFade));
			 	this.isVisible = true ;
			}
			else if (this.isVerticalFloat)
			{
				if (this.isUpSide) 
				{
					this.tempVec3.y = 1200;
					this.startYPosition = 1200 ;
				}
				else
				{
					this.tempVec3.y = -1500;
					this.startYPosition = -1500 ;
				}

				this.transform.localPosition = this.tempVec3 ;
			}

			this.endYPosition = this.endYPositionSave ;
		 	if (this.gameObject.activeSelf) this.StartCoroutine(this.MoveToPosition(this.timeToFade));
		 	this.isVisible = true ;
		}

		private IEnumerator MoveToPosition(float timeToFadeIn) 
		{
			this.isCorutineRunning = true ;

				float elapsedTime = 0.0f;
				this.timeToFade = timeToFadeIn ;

				this.tempVec3 = this.transform.localPosition;

				if (!this.isVerticalFloat)
				{
					while ((!this.checkIfItsCloseEnough(this.closeEnough, this.transform.localPosition.x, this.endPosition))) 
					{
							// The nested SmoothSteps ease more strongly than one: at a quarter of
							// timeToFade the element has covered about 6.6% of the distance, and
							// at half it has covered exactly 50%.
							this.tempVec3.x = Mathf.Lerp(this.startPosition,this.endPosition, Mathf.SmoothStep(0.0f, 1.0f, Mathf.SmoothStep(0.0f,1.0f, elapsedTime / this.timeToFade)));
							this.transform.localPosition = this.tempVec3 ;
							elapsedTime += Time.deltaTime;
							yield return null;
					}

					this.tempVec3.x = this.endPosition ;
					this.transform.localPosition = this.tempVec3 ;
					this.isCorutineRunning = false ;
					
					// A move away from the element's side (toward negative x on the left, positive
					// x on the right) means it went off screen, so x returns to the Start value
					// and the element is deactivated; inward moves keep the target x.
					if (this.startPosition > this.endPosition && this.isLeftSide) 
					{
						this.tempVec3.x = this.startPositionSave ;
						this.gameObject.SetActive(false);
					}
					else if (this.startPosition < this.endPosition && !this.isLeftSide) 
					{
						this.tempVec3.x = this.startPositionSave ;
						this.gameObject.SetActive(false);
					}

					this.transform.localPosition = this.tempVec3 ;

				}
				else 
				{
					while ((!this.checkIfItsCloseEnough(this.closeEnough, this.transform.localPosition.y, this.endYPosition))) 
					{
							// Vertical moves use a single SmoothStep, a gentler ease than the
							// horizontal one.
							this.tempVec3.y = Mathf.SmoothStep(this.startYPosition, this.endYPosition, elapsedTime / this.timeToFade);
							this.transform.localPosition = this.tempVec3 ;
							elapsedTime += Time.deltaTime;
							yield return null;
					}

					this.tempVec3.y = this.endYPosition ;
					this.transform.localPosition = this.tempVec3 ;
					this.isCorutineRunning = false ;

					// An outward move (upward for up-side elements, downward otherwise) resets y
					// to the startYPosition saved in Start, but the element stays active.
					if (this.startYPosition < this.endYPosition && this.isUpSide) this.tempVec3.y = this.startYPositionSave ;
					else if (this.startYPosition > this.endYPosition && !this.isUpSide) this.tempVec3.y = this.startYPositionSave ;

					this.transform.localPosition = this.tempVec3 ;
				}
			
			if (this.isPanelTransition) 
			{
				this.panels.isTransitioning = false ;
				this.isPanelTransition = false ;
			}
		}

		/// <summary>
		/// Visibility is judged from the position rounded to whole units: x against visiblePosition,
		/// or for vertical panels y against their resting y.
		/// </summary>
		private void checkIfItsVisible() 
		{
			float current = this.isVerticalFloat ? this.transform.localPosition.y : this.transform.localPosition.x ;
			float target = this.isVerticalFloat ? Mathf.Round(this.endYPositionSave) : this.visiblePosition ;
			if (Mathf.Round(current) == target) 
			{
				this.isVisible = true ;
			}
			else 
			{
				this.isVisible = false ;
			}
		}

		/// <summary>
		/// Inclusive at both ends: a range of 0.2 around 100 accepts 99.8 through 100.2.
		/// </summary>
		private bool checkIfItsCloseEnough(float range, float number, float expected) 
		{
			return !(number > expected + range || number< expected - range) ;
		}
}
