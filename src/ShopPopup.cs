/*
 * Shows or hides the popup's game object, and ignores a call that asks for the state it already
 * has.
 */
using UnityEngine;

public class ShopPopup : MonoBehaviour
{
	[SerializeField] private UIButton CoinsPack01Button;
	[SerializeField] private UIButton CoinsPack02Button;
	[SerializeField] private UIButton CoinsPack03Button;

	private bool isOpen;

	private void Awake()
	{
		// Set to true so that Close runs past its guard and hides the popup at load.
		isOpen = true;
		Close();
	}

	public void Open()
	{
		if (isOpen) return;

		isOpen = true;
		gameObject.SetActive(true);
	}

	public void Close()
	{
		if (!isOpen) return;

		isOpen = false;
		gameObject.SetActive(false);
	}
}
