using UnityEngine;

/// <summary>
/// Object containing script will play a random ambience SFX
/// </summary>
public class Ambience : MonoBehaviour {
	void Start(){
		//play randomly generated ambience at time X
		NextInvoke();
	}

	/// <summary>
	/// Next invoke.
	/// </summary>
	private void NextInvoke(){
		// The integer overload waits 5 to 14 whole seconds. Called by name, so renaming
		// InvokedTrigger breaks it.
		Invoke("InvokedTrigger", Random.Range(5, 15));
	}

	/// <summary>
	/// Triggers the ambience and sets next trigger invoke.
	/// </summary>
	private void InvokedTrigger(){
		SFX.I.Play2DFrom(SFX.I.AmbienceA, 0.1f);
		NextInvoke();
	}
}
