using UnityEngine;

public class PlayModeSelection : MonoBehaviour
{
	[SerializeField]
	private UIButton VRButton;
	[SerializeField]
	private UIButton NormalButton;

	private bool isOpen;

	/// <summary>
	/// isOpen is set first so that Close deactivates the object instead of returning early.
	/// </summary>
	private void Awake()
	{
		isOpen = true;
		Close();
	}
	
	/// <summary>
	/// Opens this instance.
	/// </summary>
	public void Open()
	{
		if(isOpen)
		{
			return;
		}
		
		isOpen = true;
		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Closes this instance.
	/// </summary>
	public void Close()
	{
		if(!isOpen)
		{
			return;
		}
		
		isOpen = false;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Handler of the VR (true) and Normal (false) buttons: plays the map from the editor.
	/// </summary>
	public void Play(bool vr)
	{
		GameManager.Instance.CardboardMode = vr;
		GameManager.Instance.inEditorMode = true;
		Close();
		MapEditorManager.Instance.PlayMap();
	}
}
