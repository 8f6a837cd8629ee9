/*
 * Editor map item turned only about its vertical axis: Init flags it as rotatable and zeroes the
 * angle, and SetRotation stores the angle and applies it as local rotation.
 */
using UnityEngine;

public class MapItemRotatable : MapItem
{
	protected float m_rotationValue;
	protected Quaternion m_rotation;
	protected Vector3 m_rotationVector;

	protected override void Init()
	{
		base.Init();

		isRotatableOrEdged = true;
		m_rotationValue = 0.0f;
		m_rotation = Quaternion.identity;
		m_rotationVector = Vector3.zero;
	}

	public virtual float GetRotation()
	{
		return m_rotationValue;
	}

	/// <summary>
	/// Only the Y angle is driven; 360 or more wraps to 0.
	/// </summary>
	public virtual void SetRotation(float value)
	{
		// Any value of 360 or more becomes 0, so 450 gives 0, not 90; negative angles pass through
		// unchanged.
		if(value >= 360.0f)
			value = 0.0f;

		m_rotationValue = value;
		m_rotationVector.y = value;
		m_rotation.eulerAngles = m_rotationVector;

		transform.localRotation = m_rotation;
	}
}
