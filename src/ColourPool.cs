using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands out the pair colours in order, wrapping at the end of the list.
/// </summary>
public class ColourPool : MonoBehaviour
{
	[SerializeField]
	private List<Color> m_Colours = new List<Color>();

	// -1 until the first colour is taken
	private int m_Index = -1;

	public Color GetNextColour()
	{
		m_Index = (m_Index + 1) % m_Colours.Count;
		return m_Colours[m_Index];
	}

	/// <summary>
	/// The colour last taken; the first one when none has been taken yet.
	/// </summary>
	public Color GetCurrentColour()
	{
		return m_Colours[Mathf.Max(m_Index, 0)];
	}

	/// <summary>
	/// Gives the last colour taken back, so the next GetNextColour returns it again.
	/// </summary>
	public void RepoolLastColour()
	{
		if (m_Index >= 0)
			m_Index--;
	}

	public void Reset()
	{
		m_Index = -1;
	}
}
