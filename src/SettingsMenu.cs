/*
 * Shows grid upgrade prices and enables each upgrade button only when it is a step up from the
 * current grid and affordable. The prices and button states are recomputed from MapEditorManager
 * and CurrencyEditorManager on every opening.
 */
using UnityEngine;

public class SettingsMenu : MonoBehaviour
{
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
		Grid_20x20Price = MapEditorManager.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.GRID_20x20);
		Grid_30x30Price = MapEditorManager.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.GRID_30x30);
		
		Grid_20x20PriceLabel.text = Grid_20x20Price.ToString();
		Grid_30x30PriceLabel.text = Grid_30x30Price.ToString();

		// 20x20 is offered only when the grid is smaller than both larger sizes. The price is cast
		// to int, so a price such as 49.9 is checked as 49.
		Grid_20x20Button.isEnabled = MapEditorManager.Instance.GetGridSize() != MapEnums.eGridSize.TWENTY
									&& MapEditorManager.Instance.GetGridSize() != MapEnums.eGridSize.THIRTY
									&& CurrencyEditorManager.Instance.AreThereEnoughCoinsFor((int)Grid_20x20Price);
		// 30x30 stays available from either smaller size as long as the coins cover it.
		Grid_30x30Button.isEnabled = MapEditorManager.Instance.GetGridSize() != MapEnums.eGridSize.THIRTY
									 && CurrencyEditorManager.Instance.AreThereEnoughCoinsFor((int)Grid_30x30Price);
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
		
		// Prices and button states are refreshed on each opening, so they reflect the current
		// coins and grid.
		UpdateGridPrices();
		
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
