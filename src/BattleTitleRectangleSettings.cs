/*
 * Holds per-object overrides for BattleTitle's label positions and label box sizes. BattleTitle
 * reads them in Awake when this component is on the same GameObject. The component's own callbacks
 * are empty.
 */
using UnityEngine;

[System.Serializable]
public class BattleTitleRectangleSettingsTitleData
{
	public Vector2 position = Vector2.zero;
}

[System.Serializable]
public class BattleTitleRectangleSettings : MonoBehaviour
{
	public BattleTitleRectangleSettingsTitleData 	titleLeft;
	public BattleTitleRectangleSettingsTitleData 	titleCenter;
	public BattleTitleRectangleSettingsTitleData 	titleRight;
	public float				sideLabelHeight = 30;
	public float				sideLabelWidth = 160;
	public float				centerLabelHeight = 34;
	public float				centerLabelWidth = 410;
	
	public virtual void Awake()
	{
	}
	
	// Use this for initialization
	public virtual void Start()
	{
	}
	
	// Update is called once per frame
	public virtual void Update()
	{
	}
}
