/*
 * Chain prop with three optional chain objects that show a resting or a rattled state. Init hides
 * all three, then Start shows only the second and turns off every child BoxCollider, and Rattle
 * adds the first and third.
 */
using UnityEngine;

public class EnvironmentItemChains : EnvironmentItemRotatable 
{
	#region Editor
	[SerializeField]
	private GameObject m_Chain01;
	[SerializeField]
	private GameObject m_Chain02;
	[SerializeField]
	private GameObject m_Chain03;
	#endregion
	
	protected override void Init()
	{
		base.Init();
		
		if(m_Chain01)
			m_Chain01.SetActive(false);
		
		if(m_Chain02)
			m_Chain02.SetActive(false);
		
		if(m_Chain03)
			m_Chain03.SetActive(false);			
	}
	
	/// <summary>
	/// Shared by all chain items, so only the most recently rattled one keeps its extra chains
	/// visible.
	/// </summary>
	private static EnvironmentItemChains LastRattled;
	
	private void Start()
	{
		if(m_Chain01)
			m_Chain01.SetActive(false);
		
		if(m_Chain02)
			m_Chain02.SetActive(true);
		
		if(m_Chain03)
			m_Chain03.SetActive(false);
		
		// Disable the child colliders!
		foreach(BoxCollider collider in GetComponentsInChildren<BoxCollider>())
		{
			collider.enabled = false;
		}
	}
	
	public void Rattle()
	{
		if(LastRattled != null)
		{
			LastRattled.DeRattle();
		}
		
				
		if(m_Chain01)
			m_Chain01.SetActive(true);
			
		if(m_Chain03)
			m_Chain03.SetActive(true);
		
		LastRattled = this;
	}
	
	public void DeRattle()
	{
		if(m_Chain01)
			m_Chain01.SetActive(false);
			
		if(m_Chain03)
			m_Chain03.SetActive(false);
	}
}
