using UnityEngine;

/// <summary>
/// One bar of a boss ability in BossPropertiesPopup; its state is shown by its sprite. A disabled
/// bar stays pressable so the popup can offer the upgrade.
/// </summary>
public class AbilityBar : MonoBehaviour
{
	public enum eAbilityBarState
	{
		ON,
		OFF,
		DISABLED
	}

	public UIButton Button;

	[SerializeField]
	private UISprite m_Sprite;
	[SerializeField]
	private string m_OnSpriteName;
	[SerializeField]
	private string m_OffSpriteName;
	[SerializeField]
	private string m_DisabledSpriteName;

	private eAbilityBarState m_State;

	public eAbilityBarState GetState()
	{
		return m_State;
	}

	public void SetState(eAbilityBarState state)
	{
		m_State = state;

		switch(state)
		{
		case eAbilityBarState.ON:
			m_Sprite.spriteName = m_OnSpriteName;
			break;
		case eAbilityBarState.OFF:
			m_Sprite.spriteName = m_OffSpriteName;
			break;
		case eAbilityBarState.DISABLED:
			m_Sprite.spriteName = m_DisabledSpriteName;
			break;
		}
	}
}
