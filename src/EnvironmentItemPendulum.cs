/*
 * Swinging pendulum with three heads, driven by a timed Invoke cycle. inv_Activate and
 * inv_Deactivate each flip the swing target and schedule the other one. Their wait and fall times
 * are picked once per item from GameBalancing. Update then eases each head toward the shared
 * target every frame.
 */
using System;
using UnityEngine;

public class EnvironmentItemPendulum : EnvironmentItemRotatable 
{
	#region Editor
	[SerializeField]
	private GameObject m_PendulumHeadLeft;
	[SerializeField]
	private GameObject m_PendulumHeadMiddle;
	[SerializeField]
	private GameObject m_PendulumHeadRight;	
	#endregion
	
	private float fallFrequency = 5.0f;
	private float waitFrequency = 5.0f;
	
	private float leftZRotation = 22.0f;
	private float rightZRotation = -22.0f;
	
	private bool isActivated;
	
	private Quaternion targetRotation;
	private Vector3 rotationVector;
	
	private AudioSource sfx;
	
	protected override void Init()
	{
		base.Init();
				
		targetRotation = Quaternion.identity;
		rotationVector = Vector3.zero;
		
		fallFrequency = UnityEngine.Random.Range(Singleton<GameBalancing>.Instance.PendulumFallFrequencyMin, Singleton<GameBalancing>.Instance.PendulumFallFrequencyMax);
		waitFrequency = UnityEngine.Random.Range(Singleton<GameBalancing>.Instance.PendulumWaitMin, Singleton<GameBalancing>.Instance.PendulumWaitMax);

		// Clearing pending calls first keeps a repeated Init from starting a second, overlapping
		// cycle.
		CancelInvoke("inv_Activate");
		CancelInvoke("inv_Deactivate");
		
		Invoke("inv_Activate", 0);
		
		sfx = gameObject.AddComponent<AudioSource>();
	}

	void inv_Activate()
	{
		Activate(true);
		SFX.I.Play3DFrom( SFX.I.Pendulum, sfx, 1.0f );
		
		Invoke("inv_Deactivate", waitFrequency);
	}
	
	void inv_Deactivate()
	{
		Activate(false);
		SFX.I.Play3DFrom( SFX.I.Pendulum, sfx, 1.0f );
		
		Invoke("inv_Activate", fallFrequency);		
	}

	public override void Activate(bool param)
	{
		isActivated = param;
		// Alternates the target between 22 and -22 degrees on each call, whatever param is: from
		// the initial 0 it goes to 22, then -22, then 22 again.
		rotationVector.z = rotationVector.z == leftZRotation? rightZRotation : leftZRotation;

		targetRotation.eulerAngles = rotationVector;
	}
	
	void Update ()
	{
		// The heads ease at different rates. For example, a move speed of 3 gives factors of 1.5,
		// 3 and 4.5 times deltaTime, so the left head lags and the right head leads.
		m_PendulumHeadLeft.transform.localRotation = Quaternion.Lerp(m_PendulumHeadLeft.transform.localRotation, targetRotation, Time.deltaTime * (Singleton<GameBalancing>.Instance.PendulumMoveSpeed - 1.5f));
		m_PendulumHeadMiddle.transform.localRotation = Quaternion.Lerp(m_PendulumHeadMiddle.transform.localRotation, targetRotation, Time.deltaTime * Singleton<GameBalancing>.Instance.PendulumMoveSpeed);
		m_PendulumHeadRight.transform.localRotation = Quaternion.Lerp(m_PendulumHeadRight.transform.localRotation, targetRotation, Time.deltaTime * (Singleton<GameBalancing>.Instance.PendulumMoveSpeed + 1.5f));
	}
}
