/*
 * Shows a message in a popup that starts hidden.
 */
using UnityEngine;

public class InfoPopup : MonoBehaviour
{
	[SerializeField]
	private UIButton YesButton;
	[SerializeField]
	private UIButton NoButton;
	[SerializeField]
	private UILabel BodyText;

	private bool isOpen;
	
	private void Awake()
	{
		isOpen = true;
		Close();
	}
	
	/// <summary>
	/// Opens this instance.
	/// </summary>
	public void Open(string bodyText)
	{
		// Text is set only when opening from closed, so calling Open while it is shown keeps the
		// first message.
		if(isOpen)
		{
			return;
		}
		
		BodyText.text = bodyText;
		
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
}
