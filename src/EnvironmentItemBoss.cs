using UnityEngine;

public class EnvironmentItemBoss : EnvironmentItem
{	
	#region Editor
	
	[SerializeField]
	private AIPath m_AIPath;
	
	#endregion
	
	protected override void Init()
	{
		base.Init();
		
		// Renamed at Awake so other code can find it by the name "Boss".
		name = "Boss";
	}
	
	public AIPath GetAIPath()
	{
		return m_AIPath;
	}
	
	public void SetAITarget(Transform target)
	{
		m_AIPath.target = target;		
	}
	
	private void Start()
	{
		// needs position above ground, so this wont work if under
		transform.parent = null;
	}
	
}
