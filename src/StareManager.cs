/*
 * Handles gaze selection. Each frame it raycasts from the cursor against the
 * LookTimerCollisionObjects layer and tells the looked-at item when the gaze arrives or leaves.
 * The public methods forward game actions to other managers.
 */
using UnityEngine;

public class StareManager : Singleton<StareManager>
{
    [SerializeField] private Transform m_CursorNormal;
    [SerializeField] private Transform m_CursorVR;

	[SerializeField] private PlayerInventory m_PlayerInventory;
    [SerializeField] private PlayerController m_PlayerController;

    private Transform Cursor;

    private LookTimerCollisionItem _currentItem;

    private LookTimerCollisionItem _lastItem;


    private void Start()
    {
    
        // In Cardboard mode the VR cursor is used as the ray origin.
        Cursor = GameManager.Instance.CardboardMode ? m_CursorVR : m_CursorNormal;
    }

    void Update()
    {

        var layerMask = 1 << LayerMask.NameToLayer("LookTimerCollisionObjects");

        RaycastHit hit;

       
        Ray viewRay = new Ray();
        viewRay.direction = Cursor.transform.forward;
        viewRay.origin = Cursor.transform.position;

        // Gaze reaches 6 units before the game starts and 3 after.
        bool hasHit = Physics.Raycast(viewRay, out hit,
                    GameManager.Instance.hasGameStarted ? 3 : 6, 
                    layerMask);

        // Hidden by default, and shown again only if the VR menu is open or an item is under the
        // gaze.
        Cursor.gameObject.SetActive(false);

        if (UIMainGameManager.Instance.isMenuVROpen)
        {
            Cursor.gameObject.SetActive(true);
        }

        // hit stays default on a miss, so a null collider means nothing was hit; a hit without
        // LookTimerCollisionItem leaves the current item as it is.
        if (hit.collider != null)
        {
            LookTimerCollisionItem item = hit.collider.GetComponent<LookTimerCollisionItem>();
            if (item)
            {
                Cursor.gameObject.SetActive(true);
                // The old item is told the gaze has left before the new one is marked.
                if(_currentItem != null && _currentItem != item)
                    _currentItem.IsOver(false);
                
                item.IsOver(true);
                _currentItem = item;
            }
        }
        else
        {
            if (_currentItem)
            {
                _currentItem.IsOver(false);
                _currentItem = null;
            }
        }
    }




    public void AddTreasureToInventory()
	{
		// Plays the pickup animation on the treasure on the player's tile, then adds it to the
		// inventory.
		EnvironmentGenerator.Instance.GetPlayerTile().GetItemOfType(EnvironmentEnums.eItemType.TREASURE).PlayAnimation("Pickup");
		m_PlayerInventory.AddItem(EnvironmentEnums.eItemType.TREASURE);
	}

    public void ExitGame()
    {
        UIMainGameManager.Instance.ExitSelected();
    }

    public void RestartGame()
    {
        GameManager.Instance.Unpause();
        GameManager.Instance.ReloadScene();
    }

    public void CloseVRMenu()
    {
        UIMainGameManager.Instance.HideMenuVR();
    }


    public void StartGame()
    {
        m_PlayerController.MoveToStartingPosition();
    }


}
