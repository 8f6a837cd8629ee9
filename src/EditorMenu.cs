/*
 * Drives an editor menu that starts hidden and switches between two button groups, the main editor
 * buttons and the new-map buttons. Each time it opens, it refreshes the 20x20 and 30x30 grid
 * prices from MapEditorManager and returns to the main group.
 */
using UnityEngine;

public class EditorMenu : MonoBehaviour
{
	[SerializeField]
	private GameObject EditorMenuButtons;
	[SerializeField]
	private GameObject NewMapButtons;

	[SerializeField]
	private UIButton NewMapButton;
	[SerializeField]
	private UIButton SaveMapButton;
	[SerializeField]
	private UIButton ExitButton;
	
	[SerializeField]
	private UIButton Grid_10x10Button;
	[SerializeField]
	private UIButton Grid_20x20Button;
	[SerializeField]
	private UILabel Grid_20x20PriceLabel;
	[SerializeField]
	private UIButton Grid_30x30Button;
	[SerializeField]
	private UILabel Grid_30x30PriceLabel;
	[System.NonSerialized]
	public float Grid_20x20Price;
	[System.NonSerialized]
	public float Grid_30x30Price;

	private bool isOpen;
	
	private void Awake()
	{
		// Setting isOpen first lets Close pass its guard and hide the menu on load.
		isOpen = true;
		Close();
	}

	/// <summary>
	/// Update the price labels of the grid
	/// </summary>
	public void UpdateGridPrices()
	{
		// Prices are kept as floats and shown through float ToString, so a fractional price
		// appears with its decimals.
		Grid_20x20Price = MapEditorManager.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.GRID_20x20);
		Grid_30x30Price = MapEditorManager.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.GRID_30x30);

		Grid_20x20PriceLabel.text = Grid_20x20Price.ToString();
		Grid_30x30PriceLabel.text = Grid_30x30Price.ToString();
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

		UpdateGridPrices();

		// Resets the view on each opening, so a reopened menu never starts on the new-map group.
		ShowMainMenu();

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
	/// Shows the main menu.
	/// </summary>
	public void ShowMainMenu()
	{
        // The two groups are toggled together so that exactly one is visible.
        EditorMenuButtons.SetActive(true);
		NewMapButtons.SetActive(false);
	}

	/// <summary>
	/// Shows the new map menu.
	/// </summary>
	public void ShowNewMapMenu()
	{
        EditorMenuButtons.SetActive(false);
        NewMapButtons.SetActive(true);
	}
}
