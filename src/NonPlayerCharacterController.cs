using UnityEngine;

/// <summary>
/// A talking character. Each frame its attention settings work out how much it attends to the player's
/// camera and move lookTarget (onto the camera, a look-around point or the pointer), its path settings
/// walk the first-person camera up to it, and its interface settings show the dialogue window and the
/// sound player beside its head. After the animation the neck turns towards lookTarget, at most
/// neckRotationMaximum degrees from the body's forward.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Characters/Non Player Character Controller")]
public class NonPlayerCharacterController : MonoBehaviour
{
	public Transform neck;
	public Transform eyeCenter;
	public Transform headBiped;
	public Transform lookTarget;
	public float characterHeight = 1.8f;
	/// <summary>The smallest eye turn in degrees (x: yaw, y: pitch); it sets the size of the glances away.</summary>
	public Vector2 eyeRotationMinimum = new Vector2(5, 5);
	public float neckRotationMaximum = 60.0f;
	public float neckRotationSpeed = 3.0f;

	public NonPlayerCharacterControllerAttentionSettings attentionSettings = new NonPlayerCharacterControllerAttentionSettings();
	public NonPlayerCharacterControllerPathSettings pathSettings = new NonPlayerCharacterControllerPathSettings();
	public NonPlayerCharacterControllerInterfaceSettings interfaceSettings = new NonPlayerCharacterControllerInterfaceSettings();

	private Quaternion neckRestRotation = Quaternion.identity;
	private Quaternion neckLookRotation = Quaternion.identity;
	private bool walkStarted;
	private Quaternion walkStartRotation;

	public virtual void Awake()
	{
		attentionSettings.SetNonPlayerCharacterController(this);
		pathSettings.SetNonPlayerCharacterController(this);
		interfaceSettings.SetNonPlayerCharacterController(this);
		if (lookTarget == null) {
			lookTarget = new GameObject(name + "_lookTarget").transform;
			lookTarget.position = (eyeCenter != null ? eyeCenter.position : transform.position) + transform.forward;
		}
		if (neck != null) neckRestRotation = Quaternion.Inverse(transform.rotation) * neck.rotation;
	}

	public virtual void Start()
	{
		if (neck != null && neck.parent != null && eyeCenter != null && headBiped != null) attentionSettings.CreateResources();
	}

	public virtual void Update()
	{
		attentionSettings.UpdateAttention(headBiped != null ? headBiped : transform, Quaternion.identity, lookTarget);

		if (pathSettings.updatePath) pathSettings.UpdatePath();
		pathSettings.Update();
		if (pathSettings.interpolatePath) pathSettings.InterpolatePath();
		if (!pathSettings.autoInterpolation) walkStarted = false;

		interfaceSettings.Update();
	}

	public virtual void LateUpdate()
	{
		if (neck == null || lookTarget == null) return;
		Vector3 lookDirection = transform.InverseTransformDirection(lookTarget.position - neck.position);
		if (lookDirection == Vector3.zero) return;
		Quaternion desired = Quaternion.RotateTowards(Quaternion.identity, Quaternion.LookRotation(lookDirection), neckRotationMaximum);
		neckLookRotation = Quaternion.Slerp(neckLookRotation, desired, Mathf.Clamp01(Time.deltaTime * neckRotationSpeed));
		neck.rotation = transform.rotation * neckLookRotation * neckRestRotation;
	}

	/// <summary>
	/// The pointer in the world: the point on the ray through the mouse as far from the camera as the
	/// character's eyes.
	/// </summary>
	public virtual Vector3 GetVirtualMousePosition()
	{
		Vector3 eyePosition = eyeCenter != null ? eyeCenter.position : transform.position;
		Camera characterCamera = attentionSettings.characterCamera;
		if (characterCamera == null) return eyePosition;
		return characterCamera.ScreenPointToRay(Input.mousePosition).GetPoint(Vector3.Distance(characterCamera.transform.position, eyePosition));
	}

	/// <summary>
	/// The player moved by itself (not along the path): once out of the character's range the dialogue
	/// closes.
	/// </summary>
	public virtual void OnCharacterMove()
	{
		if (interfaceSettings.IsShown() && attentionSettings.characterCamera != null) {
			Transform center = headBiped != null ? headBiped : transform;
			if (Vector3.Distance(center.position, attentionSettings.characterCamera.transform.position) > attentionSettings.maximumDistance) interfaceSettings.hide = true;
		}
	}

	/// <summary>
	/// While the path walks the camera, it turns from where it looked at the start to the character's
	/// eyes, eased over the walk.
	/// </summary>
	public virtual void ApplyCameraFirstPersonRotation()
	{
		Camera characterCamera = attentionSettings.characterCamera;
		if (characterCamera == null) return;
		if (!walkStarted) {
			walkStartRotation = characterCamera.transform.rotation;
			walkStarted = true;
		}
		Vector3 eyePosition = eyeCenter != null ? eyeCenter.position : (headBiped != null ? headBiped.position : transform.position);
		Vector3 lookDirection = eyePosition - characterCamera.transform.position;
		if (lookDirection == Vector3.zero) return;
		characterCamera.transform.rotation = Quaternion.Slerp(walkStartRotation, Quaternion.LookRotation(lookDirection), Mathf.SmoothStep(0, 1, pathSettings.pathInterpolation));
	}
}
