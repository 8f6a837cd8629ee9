/*
 * Drives one numbered button in the map slot list: Setup stores and shows the slot index, Refresh
 * greys the button out when loading from an empty slot, and Select records the slot on the
 * GameManager, loads or saves by the editor mode, then hides the slots.
 */
using UnityEngine;

public class MapSlotItem : MonoBehaviour {
	
    [SerializeField]
    private UIButton m_ItemButton;
    
    [SerializeField]
    private UILabel  m_ItemLabel;

	private int m_index;
	
	public MapSlotItem(){}
	
	public void Setup (int index)
    {
		m_index = index;
		m_ItemLabel.text = index.ToString ();
        Refresh();
	}
    
    public void Refresh()
    {
        // Re-enabled first so a slot disabled earlier works again in SAVE mode or once it holds
        // data.
        m_ItemButton.isEnabled = true;
        
        // If loading, disable if empty...
        if (Singleton<UIEditorManager>.Instance.mapSlotsEditMode == UIEditorManager.eMapSlotsEditMode.LOAD)
        {
            if (PlayerPrefs.GetString("mapData_slot_" + m_index.ToString()) == string.Empty)
            {
                m_ItemButton.isEnabled = false;
            }
        }
    }
	
	public void Select()
    {
		// Set before loading or saving so that step uses this slot.
		Singleton<GameManager>.Instance.MapDataSlotIndex = m_index;
        
        switch (Singleton<UIEditorManager>.Instance.mapSlotsEditMode)
        {
            case UIEditorManager.eMapSlotsEditMode.LOAD:
                Singleton<UIEditorManager>.Instance.LoadCurrentMap();
                break;
            case UIEditorManager.eMapSlotsEditMode.SAVE:
                Singleton<UIEditorManager>.Instance.SaveCurrentMap();
                break;
        }
        
        Singleton<UIEditorManager>.Instance.HideMapSlots();
	}
}
