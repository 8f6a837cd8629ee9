using UnityEngine;

/// <summary>
/// Marker only; UIMainGameManager.ShowMenuVR finds these objects and activates them.
/// </summary>
public class DeadRemover : MonoBehaviour {

}
