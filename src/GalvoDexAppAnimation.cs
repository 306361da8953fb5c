using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the app's UI fades. A fade moves the CanvasGroup alpha of an object to the target over the
/// given seconds; an object faded to 0 is then switched off and one faded in is switched on first.
/// When a fade ends, TransitionFinishedCallback(object) is sent to every active object.
/// </summary>
[System.Serializable]
public class GalvoDexAppAnimation : MonoBehaviour
{
	public virtual void Fade(GameObject go, float time, float alpha)
	{
		StartCoroutine(FadeRoutine(go, time, alpha));
	}

	private IEnumerator FadeRoutine(GameObject go, float time, float alpha)
	{
		CanvasGroup group = go.GetComponent<CanvasGroup>();
		if (!group) group = go.AddComponent<CanvasGroup>();
		if (alpha > 0) go.SetActive(true);
		float from = group.alpha;
		float elapsed = 0f;
		while (elapsed < time)
		{
			group.alpha = Mathf.Lerp(from, alpha, elapsed / time);
			elapsed += Time.deltaTime;
			yield return null;
		}
		group.alpha = alpha;
		group.blocksRaycasts = alpha > 0;
		if (alpha <= 0) go.SetActive(false);
		foreach (GameObject root in FindObjectsOfType<GameObject>())
		{
			if (root.transform.parent == null) root.BroadcastMessage("TransitionFinishedCallback", go, SendMessageOptions.DontRequireReceiver);
		}
	}
}
