// Stands in for the Cardboard SDK (Cardboard, CardboardHead): a plain stand-in written for this
// project, not the library. Only the members the game's code calls. No device: the settings are
// kept, nothing is drawn.
using UnityEngine;

/// <summary>The VR device settings object of the scene.</summary>
public class Cardboard : MonoBehaviour
{
	public enum BackButtonModes { Off, OnlyInVR, On }

	static Cardboard s_SDK;

	/// <summary>The live instance: the one that woke first, else found in the scene.</summary>
	public static Cardboard SDK
	{
		get
		{
			if (s_SDK == null) s_SDK = FindObjectOfType<Cardboard>();
			return s_SDK;
		}
	}

	/// <summary>The line drawn between the two eyes' views.</summary>
	public bool EnableAlignmentMarker = true;
	/// <summary>The gear button that opens the viewer settings.</summary>
	public bool EnableSettingsButton = true;
	public BackButtonModes BackButtonMode = BackButtonModes.OnlyInVR;

	void Awake()
	{
		if (s_SDK == null) s_SDK = this;
	}
}

/// <summary>Marks the transform that follows the viewer's head (no device: the host turns it).</summary>
public class CardboardHead : MonoBehaviour
{
}
