/*
 * Rotatable item whose overrides only forward to the base behaviour unchanged.
 */
using UnityEngine;

public class EnvironmentItemEdged : EnvironmentItemRotatable
{
	protected override void Init()
	{
		base.Init();
	}

	public override float GetRotation()
	{
		return base.GetRotation();
	}

	public override void SetRotation(float value)
	{
		base.SetRotation(value);
	}
}
