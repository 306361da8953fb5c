/*
 * Spins an icon around its up axis and shows or hides it. Without a transparent material, showing
 * or hiding toggles the renderer at once. With one, FadeIn and FadeOut swap that material in, set
 * a starting alpha and a target, and Update then calls UpdateFade each frame until fadeTime
 * reaches 1. At that point the renderer and collider take their final state and the material saved
 * in Awake is put back. The collider switches on when a fade in starts but off when a fade out
 * starts.
 */
using UnityEngine;

[System.Serializable]
public class AuschwitzIconHandler : MonoBehaviour
{
	public bool 					rotating = true;
	/// <summary>
	/// fadeTime grows by deltaTime * fadeSpeed, so 1 gives a one-second fade and 2 a half-second
	/// fade.
	/// </summary>
	public float 					fadeSpeed = 1.0f;
	
	public Material					transparentMaterial;
	public Material					baseMaterial;
	
	public IconHandlerFadingState	fadingState = IconHandlerFadingState.None;
	public float					baseAlpha;
	public float					desiredAlpha = 1.0f;
	public float					fadeTime = 1.0f;
	public float					ALPHA_MAX = 1.0f;
	
	public virtual void Awake()
	{
		if(GetComponent<Renderer>() && GetComponent<Renderer>().material)
			baseMaterial = GetComponent<Renderer>().material;
	}
	
	public virtual void Update()
	{
		if(rotating)
			transform.Rotate(Vector3.up * Time.deltaTime * 100);
		
		if(fadingState != IconHandlerFadingState.None)
			UpdateFade();
	}
	
	public virtual void SetVisible(object[] parameters)
	{
		// This is a message-style entry point: only the first element is read, converted to bool.
		var visible = System.Convert.ToBoolean(parameters[0]);
		SetVisible(visible);
	}
	
	public virtual void SetVisible(bool visible)
	{
		if(GetComponent<Renderer>())
		{
			if(transparentMaterial)
			{
				if(visible)
					FadeIn();
				else
					FadeOut();
			}
			else
			{
				GetComponent<Renderer>().enabled = visible;
			}
		}
	}
	
	public virtual void FadeIn()
	{
		if(GetComponent<Renderer>() && GetComponent<Renderer>().material)
		{
			GetComponent<Renderer>().enabled = true;
			
			// A fade still running is interrupted, so the new one continues from the current
			// alpha.
			if(fadingState != IconHandlerFadingState.None)
				baseAlpha = GetComponent<Renderer>().material.color.a;
			else
			{
				GetComponent<Renderer>().material = transparentMaterial;
				baseAlpha = 0.0f;
			}
		}
		
		if(GetComponent<Collider>())
		{
			GetComponent<Collider>().enabled = true;
		}
		
		fadeTime		= 0.0f;
		desiredAlpha 	= ALPHA_MAX;
		fadingState		= IconHandlerFadingState.FadingIn;
	}
	
	public virtual void FadeOut()
	{
		if(GetComponent<Renderer>() && GetComponent<Renderer>().material)
		{
			GetComponent<Renderer>().enabled = true;
			
			if(fadingState != IconHandlerFadingState.None)
				baseAlpha = GetComponent<Renderer>().material.color.a;
			else
			{
				// A fresh fade out starts fully opaque on the transparent material, whatever alpha
				// the base material had.
				GetComponent<Renderer>().material = transparentMaterial;
				baseAlpha = 1.0f;
			}
		}
		
		if(GetComponent<Collider>())
		{
			// Unlike the renderer, the collider is switched off at the start of the fade out, not
			// at its end.
			GetComponent<Collider>().enabled = false;
		}
		
		fadeTime		= 0.0f;
		desiredAlpha 	= 0.0f;
		fadingState		= IconHandlerFadingState.FadingOut;
	}
	
	public virtual void UpdateFade()
	{
		if(GetComponent<Renderer>() && GetComponent<Renderer>().material)
		{
			fadeTime					+= Time.deltaTime * fadeSpeed;
			
			var color					= GetComponent<Renderer>().material.color;
			// Lerp clamps its t to 0..1. With fadeSpeed 1, a fade in from 0 reaches alpha 0.5
			// after half a second.
			color.a						= Mathf.Lerp(baseAlpha, desiredAlpha, fadeTime);
			GetComponent<Renderer>().material.color = color;
			
			if(fadeTime >= 1.0f)
			{
				if(fadingState == IconHandlerFadingState.FadingIn)
				{
					GetComponent<Renderer>().enabled = true;
					
					if(GetComponent<Collider>())
						GetComponent<Collider>().enabled = true;
				}
				else
				{
					GetComponent<Renderer>().enabled = false;
					
					if(GetComponent<Collider>())
						GetComponent<Collider>().enabled = false;
				}
				
				// The base material replaces the transparent one, so the faded alpha is not kept.
				// A faded-in icon then looks as it did before fading.
				GetComponent<Renderer>().material 	= baseMaterial;
				fadingState							= IconHandlerFadingState.None;
			}
		}
	}
}
