/*
 * A toggle button that names its GameObject after its id, sets a translucent blue tint, and turns
 * SetOn and SetOff into OnCornerButtonClick calls. That call starts the enable or disable event of
 * the first buttonEvents entry whose button id matches the current control button.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[ExecuteInEditMode()]
public class TemplateEventButtonCorner : TemplateEventButtonToggle
{
	
	public TemplateEventButtonCorner()
	{
	}
	
	public override void Awake()
	{
		base.Awake();
		this.gameObject.name = "[Corner Button] ";
		// The base name ends in a space and another is added, so id "A" gives "[Corner Button]
		// A".
		this.gameObject.name = RuntimeServices.op_Addition(this.gameObject.name, RuntimeServices.op_Addition(" ", this.id));
		this.details = String.Empty;
		this.color = new Color(((float)150) / ((float)255), 215 / ((float)255), 1, 0.5f);
	}
	
	public override void Start()
	{
		base.Start();
	}
	
	public override void Update()
	{
		base.Update();
	}
	
	public override void StartEventSpecific( object[] @params)
	{
	}
	
	public override void SetOn()
	{
		this.OnCornerButtonClick(new object[] {null, this.id, true});
	}
	
	public override void SetOff()
	{
		this.OnCornerButtonClick(new object[] {null, this.id, false});
	}
	
	/// <summary>
	/// The params layout is sender, id, value. Calls for another id are ignored, and break limits
	/// the action to the first matching event.
	/// </summary>
	public virtual void OnCornerButtonClick( object[] @params)
	{
		object sender = @params[0];
		String id = Convert.ToString((@params[1]));
		String currentId = k.controlButtons.GetCurrentButton().id;
		bool value = Convert.ToBoolean((@params[2]));
		int i;
		if ((id == this.id))
		{
			for (
				i = 0;
				i < this.buttonEvents.Length;
				i++)
			{
				if ((this.buttonEvents[i].button.id == currentId))
				{
					if (value)
					{
						this.StartButtonEventOnEnable(i);
					}
					else
					{
						this.StartButtonEventOnDisable(i);
					}
					break;
				}
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
