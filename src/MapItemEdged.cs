using UnityEngine;

/// <summary>
/// Keeps the rotatable behaviour unchanged as a separate type: MapTile gives edged items on one
/// tile distinct quarter turns.
/// </summary>
public class MapItemEdged : MapItemRotatable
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
