/*
 * Base behaviour for placed level items: Awake calls the virtual Init, which subclasses extend
 * after calling base, and Init caches any Animator and sets hasAnimation. PlayAnimation and
 * IsCurrentAnimation use that cached Animator. SetAIBlocked hands AIManager a box of BoundsSize
 * centred on this item, passing 2 when blocked and 1 when not.
 */
using System;
using UnityEngine;

public class EnvironmentItem : MonoBehaviour
{

	// needed for binding with tile
	[NonSerialized]
	public Vector2 EnvironmentTileRef;
	public EnvironmentEnums.eItemType Type;

	// These are to remove bits of floor where necessary, and rendered on set
	public bool removeFloor;
	public bool removeBottomFloor;
	public bool excludeFromAINavMesh;

	public EnvironmentItem3D Object3D;
	public EnvironmentItem3D SecondaryObject3D;

	// Any attached trigger - only collider, no other script
	public GameObject Trigger;

	[System.NonSerialized]
	public EnvironmentItem DependentParentEnvironmentItem;
	[System.NonSerialized]
	public EnvironmentItem DependentChildEnvironmentItem;

	[NonSerialized]
	public bool hasAnimation;
	
	// Animation reference
	private Animator animator;
	
	private void Awake()
	{
		Init();
	}

	protected virtual void Init()
	{
		if( GetComponent<Animator>() )
		{
			animator = GetComponent<Animator>();
			hasAnimation = true;
		}
	}
	
	public void UpdateColourOfSecondaryObject(Color colour)
	{
		if( SecondaryObject3D == null )
			return;
				
		// Sets the colour on the secondary object's renderer material; Object3D is not touched.
		SecondaryObject3D.renderer.material.color = colour;
	}	
	
	public virtual void Activate( bool param ) {}
	
	public void PlayAnimation(string animationName)
	{
		animator.CrossFade(animationName, 0.5f);
	}
	
	public bool IsCurrentAnimation(string animationName)
	{
		return animator.GetCurrentAnimatorStateInfo(0).IsName(animationName);
	}	
	
	public void SetAIBlocked(bool isBlocked)
	{
		Bounds bounds = new Bounds(transform.position, Singleton<AIManager>.Instance.BoundsSize);
		Singleton<AIManager>.Instance.UpdateGraphs(isBlocked ? 2 : 1, bounds);
	}
}
