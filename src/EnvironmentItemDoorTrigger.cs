/*
 * Opens and closes a door item when objects on the Boss layer enter or leave this trigger.
 */
using UnityEngine;

public class EnvironmentItemDoorTrigger : MonoBehaviour 
{
	
	#region Editor
	
	[SerializeField]
	private EnvironmentItem m_doorItem;
	
	#endregion
	
	private AudioSource sfx;
	
	private void Start()
	{
		// Created at runtime so the door sound plays from this object's position.
		sfx = gameObject.AddComponent<AudioSource>();
	}
	
	public void OpenDoor()
	{					
		// Everyone can open it, except player
		Utils.SetLayerRecursively( m_doorItem.gameObject, LayerMask.NameToLayer("Boss") );
		m_doorItem.PlayAnimation("Open");
		SFX.I.Play3DFrom( SFX.I.DoorOpenNoKey, sfx, 1.0f );
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if( other.gameObject.layer == LayerMask.NameToLayer("Boss") )
		{
			OpenDoor();
		}
	}

	private void OnTriggerExit(Collider other)
	{		
		if( other.gameObject.layer == LayerMask.NameToLayer("Boss") )
		{
			// Only the animation is reversed; the door stays on the Boss layer that OpenDoor set.
			m_doorItem.PlayAnimation("Close");
		}
	}

}
