using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Virtual camera menu arrow that looks at the target image.
/// </summary>

[System.Serializable()]
[ExecuteInEditMode]
public class VirtualCameraMenuArrowLookAt : MonoBehaviour {

	public Image arrowImage;
	public float arrowImageVisibility = 1.0f;

	public VirtualCameraMenu virtualCameraMenu;

	public Image targetImage;

	private Color tempColor;

	/// <summary>
	/// Start this instance.
	/// </summary>
	public virtual void Start () {
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	public virtual void Update () {

		if (virtualCameraMenu != null) {
			// The arrow shows only while the menu does not follow the camera's Y axis.
			arrowImageVisibility = !virtualCameraMenu.followY ? 1.0f : 0.0f;
		}

		if (targetImage != null) {
			// Uses the parent's forward as the up vector, so the arrow spins in the parent's plane
			// and always aims at the target.
			transform.rotation = Quaternion.LookRotation(targetImage.transform.position - transform.position, transform.parent.forward);

			if (arrowImage != null) {

				tempColor = arrowImage.color;
				// The arrow fades in as the target image fades out. Example: target alpha 0.25,
				// visibility 1, uiAlpha 0.8 gives 0.75 * 1 * 0.8 = 0.6.
				tempColor.a = (1.0f - Mathf.Clamp(targetImage.color.a, 0.0f, 1.0f)) * arrowImageVisibility * (virtualCameraMenu != null ? virtualCameraMenu.uiAlpha : 1.0f);
				arrowImage.color = tempColor;
			}
		}
	}

	/// <summary>
	/// Main this instance.
	/// </summary>
	public virtual void Main () {
		
	}
}
