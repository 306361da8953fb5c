using UnityEngine;

/// <summary>Blinks the GUIText on its object: Blink shows and hides it blinkCount times, then leaves it shown.</summary>
[System.Serializable]
public class GUITextBlink : MonoBehaviour
{
	public int blinkCount = 3;
	public float blinkInterval = 0.15f;
	
	private float blinkStart = -1f;
	
	public virtual void Blink()
	{
		blinkStart = Time.time;
		Update();
	}
	
	public virtual void Update()
	{
		if (blinkStart < 0f) return;
		
		GUIText text = GetComponent<GUIText>();
		int phase = (blinkInterval > 0f)? Mathf.FloorToInt((Time.time - blinkStart) / blinkInterval): blinkCount * 2;
		
		if (phase >= blinkCount * 2)
		{
			if (text) text.enabled = true;
			blinkStart = -1f;
		}
		else if (text) text.enabled = (phase % 2 == 0);
	}
}
