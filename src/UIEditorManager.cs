using UnityEngine;

/// <summary>
/// The editor's UI: the chosen item, the selected item's buttons, the coins label, the menus and
/// the popups. The UI's buttons sit under this object.
/// </summary>
public class UIEditorManager : Singleton<UIEditorManager>
{
	public enum eMapSlotsEditMode
	{
		LOAD,
		SAVE
	}

	[SerializeField] private UILabel m_InfoLabel;
	[SerializeField] private UILabel m_CoinsLabel;
	[SerializeField] private GameObject m_DeleteButton;
	[SerializeField] private GameObject m_RotateButton;
	[SerializeField] private GameObject m_MoveButton;
	[SerializeField] private UIButton m_ClearButton;
	[SerializeField] private EditorMenu m_EditorMenu;
	[SerializeField] private SettingsMenu m_SettingsMenu;
	[SerializeField] private InfoPopup m_InfoPopup;
	[SerializeField] private ShopPopup m_ShopPopup;
	[SerializeField] private MapSlots m_MapSlots;
	[SerializeField] private BossPropertiesPopup m_BossPropertiesPopup;

	[System.NonSerialized]
	public MapEnums.eItemType selectedItemType;
	[System.NonSerialized]
	public float selectedItemPrice;
	[System.NonSerialized]
	public eMapSlotsEditMode mapSlotsEditMode;

	private MapEnums.eMessageType m_infoMessageType;

	/// <summary>
	/// True while any button of the UI is held, so the press does not also reach the grid.
	/// </summary>
	public bool UIButtonIsPressed
	{
		get
		{
			foreach (UIButton button in GetComponentsInChildren<UIButton>())
			{
				if (button.isPressed) return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Chooses the item type the next tile click places, with its price (0 for NONE).
	/// </summary>
	public void SetActiveItem(MapEnums.eItemType type)
	{
		selectedItemType = type;
		selectedItemPrice = type == MapEnums.eItemType.NONE ? 0f : MapEditorManager.Instance.MapItems.GetItemFor(type).Price;
		SetInfo(type);
	}

	/// <summary>
	/// Shows the name of the item type, or nothing for NONE.
	/// </summary>
	public void SetInfo(MapEnums.eItemType type)
	{
		m_InfoLabel.text = type == MapEnums.eItemType.NONE ? string.Empty : MapEditorManager.Instance.MapItems.GetItemFor(type).Name;
	}

	public void UpdateButtonsVisibility(bool delete, bool rotate, bool move)
	{
		m_DeleteButton.SetActive(delete);
		m_RotateButton.SetActive(rotate);
		m_MoveButton.SetActive(move);
	}

	public void EnableClearButton(bool enable)
	{
		m_ClearButton.isEnabled = enable;
	}

	/// <summary>
	/// Opens the info popup; its Yes answers according to the message type.
	/// </summary>
	public void ShowInfoPopup(string text, MapEnums.eMessageType type)
	{
		m_infoMessageType = type;
		m_InfoPopup.Open(text);
	}

	/// <summary>
	/// Yes of the info popup: removes both halves of a pair, or opens the shop for coins or a
	/// boss upgrade.
	/// </summary>
	public void InfoPopupYes()
	{
		m_InfoPopup.Close();

		switch (m_infoMessageType)
		{
			case MapEnums.eMessageType.DELETE_DEPENDANCY:
				MapEditorManager.Instance.DependantPairDeletionConfirmed = true;
				MapEditorManager.Instance.DeleteSelected();
				break;
			case MapEnums.eMessageType.NOT_ENOUGH_COINS:
			case MapEnums.eMessageType.BOSS_UPGRADE_REQUIRED:
				ShowShopPopup();
				break;
		}
	}

	public void InfoPopupNo()
	{
		m_InfoPopup.Close();
	}

	/// <summary>
	/// Back to editing: menus closed, no item chosen, no item buttons, coins label up to date.
	/// </summary>
	public void EnableEditMode()
	{
		m_EditorMenu.Close();
		m_SettingsMenu.Close();
		SetActiveItem(MapEnums.eItemType.NONE);
		UpdateButtonsVisibility(false, false, false);
		EnableClearButton(false);
		RefreshAvailableCoins();
	}

	public void RefreshAvailableCoins()
	{
		m_CoinsLabel.text = CurrencyEditorManager.Instance.CoinsAvailable.ToString();
	}

	public void HideBossProperties()
	{
		m_BossPropertiesPopup.Close();
	}

	public void ShowShopPopup()
	{
		m_ShopPopup.Open();
	}

	/// <summary>
	/// Opens the map slots to load or save; the slots are made on the first opening.
	/// </summary>
	public void ShowMapSlots(eMapSlotsEditMode mode)
	{
		mapSlotsEditMode = mode;
		if (m_MapSlots.MapSlotItems == null)
			m_MapSlots.Populate();
		m_MapSlots.Open();
	}

	public void HideMapSlots()
	{
		m_MapSlots.Close();
	}

	public void LoadCurrentMap()
	{
		MapEditorManager.Instance.LoadCurrentMap();
	}

	public void SaveCurrentMap()
	{
		MapEditorManager.Instance.SaveCurrentMap();
	}
}
