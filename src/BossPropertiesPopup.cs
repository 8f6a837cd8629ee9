/*
 * Lets the player set the boss's stamina, observation and noise levels by pressing rows of ability
 * bars, with a coin charge for each bar above the first. Update turns a press into a new level.
 * CheckIfThereAreEnoughCredits prices that level against the coins already spent, then either
 * redraws the bars or rolls the press back. AcceptAbilities writes the levels into
 * MapEditorManager and settles the coin difference. UpdateAbilities paints every bar state, using
 * the boss level to decide how many bars are usable, and Open reloads the saved levels each time
 * it shows the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossPropertiesPopup : MonoBehaviour
{
	public enum eAbilityType
	{
		STAMINA,
		OBSERVATION,
		NOISE
	};

	[SerializeField]
	private List<AbilityBar> m_StaminaBars;
	[SerializeField]
	private List<AbilityBar> m_ObservationBars;
	[SerializeField]
	private List<AbilityBar> m_NoiseBars;

	[SerializeField]
	private UILabel m_CoinsLeft;
	[SerializeField]
	private UILabel m_BarCost;

	[SerializeField]
	private UISprite m_BoosLevelSprite;

	/// <summary>
	/// Tracks visibility so that a repeated Open or Close call does nothing.
	/// </summary>
	private bool isOpen;

	/// <summary>
	/// Working levels, where 1 means no paid bars; only AcceptAbilities writes them back to
	/// MapEditorManager.
	/// </summary>
	private int m_staminaLevel = 1;
	private int m_observationLevel = 1;
	private int m_noiseLevel = 1;

	/// <summary>
	/// Levels as they stood at the start of the current Update, used to undo a press the player
	/// cannot afford.
	/// </summary>
	private int m_prevStaminaLevel = 1;
	private int m_prevObservationLevel = 1;
	private int m_prevNoiseLevel = 1;

	/// <summary>
	/// Setting isOpen first lets Close pass its guard, so the popup always starts hidden.
	/// </summary>
	private void Awake()
	{
		isOpen = true;
		Close();
	}

	private void Start()
	{
		// Runs once the object first becomes active, loading the saved levels and drawing the
		// bars.
		m_staminaLevel = MapEditorManager.Instance.BossAbilities.stamina;
		m_observationLevel = MapEditorManager.Instance.BossAbilities.observation;
		m_noiseLevel = MapEditorManager.Instance.BossAbilities.noise;

		UpdateAbilities();
	}

	private void Update()
	{
		// Snapshot taken before any press is handled, so a rejected change restores exactly this
		// frame's levels.
		m_prevStaminaLevel = m_staminaLevel;
		m_prevObservationLevel = m_observationLevel;
		m_prevNoiseLevel = m_noiseLevel;

		// Only the first pressed bar is handled in a frame, checking stamina, then observation,
		// then noise.
		for(int i = 0; i < m_StaminaBars.Count; i++)
		{
			if(m_StaminaBars[i].Button.isPressed)
			{
                if(m_StaminaBars[i].GetState () == AbilityBar.eAbilityBarState.DISABLED)
                {
                    // Integer division maps bar pairs to a level number: bars 2 and 3 give 2, and
                    // bars 4 and 5 give 3.
                    ShowLevelUpMessage(Mathf.RoundToInt((i + 2) / 2));
                    return;
                }

                // Pressing bar i sets the level to i + 1, so bar 0 means level 1 and costs
                // nothing.
                m_staminaLevel = i + 1;
                CheckIfThereAreEnoughCredits();
				return;
			}
		}

		for(int i = 0; i < m_ObservationBars.Count; i++)
		{
			if(m_ObservationBars[i].Button.isPressed)
			{
                if(m_ObservationBars[i].GetState() == AbilityBar.eAbilityBarState.DISABLED)
                {
                    ShowLevelUpMessage(Mathf.RoundToInt((i + 2) / 2));
                    return;
                }

                m_observationLevel = i + 1;
                CheckIfThereAreEnoughCredits();
				return;
			}
		}

		for (int i = 0; i < m_NoiseBars.Count; i++)
		{
			if(m_NoiseBars[i].Button.isPressed)
			{
                if(m_NoiseBars[i].GetState() == AbilityBar.eAbilityBarState.DISABLED)
                {
                    ShowLevelUpMessage(Mathf.RoundToInt((i + 2) / 2));
                    return;
                }

                m_noiseLevel = i + 1;
                CheckIfThereAreEnoughCredits();
				return;
			}
		}
	}

    private void ShowLevelUpMessage(int level)
    {
		string message = "Please upgrade to Level " + level.ToString() + ".\n\nWould you like to upgrade now?";
        
		UIEditorManager.Instance.ShowInfoPopup(message, MapEnums.eMessageType.BOSS_UPGRADE_REQUIRED);
    }

	private void ShowNotEnoughCreditsMessage()
	{
		string message = "There are insufficient coins to add this ability.\n\nWould you like to buy some more coins?";
		
		UIEditorManager.Instance.ShowInfoPopup(message, MapEnums.eMessageType.NOT_ENOUGH_COINS);
	}

    /// <summary>
    /// Calculates if there are enough credits for the current ability levels
    /// </summary>
    public void CheckIfThereAreEnoughCredits()
    {
		// Each level above 1 costs one bar price. With a price of 10 and levels 3, 1 and 2, the
		// total is 20 + 0 + 10 = 30.
		int cost = 0;

		if (m_staminaLevel > 1)
		{
			cost += (m_staminaLevel - 1) * (int)MapEditorManager.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.BOSS_ABILITY_BAR);
		}

		if(m_observationLevel > 1)
		{
			cost += (m_observationLevel - 1) * (int)MapEditorManager.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.BOSS_ABILITY_BAR);
		}

		if(m_noiseLevel > 1)
		{
			cost += (m_noiseLevel - 1) * (int)MapEditorManager.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.BOSS_ABILITY_BAR);
		}

		// Only the difference from coins already spent is charged: if 20 was spent before, the
		// example above needs 10 more, and a negative result means bars were removed.
		int coinsUsedForBossAbilities = cost - CurrencyEditorManager.Instance.GetCoinsUsedForBossAbilities();

		// Coins are checked only for a positive difference; zero or a refund is always accepted.
		if(coinsUsedForBossAbilities > 0)
		{
			if(CurrencyEditorManager.Instance.AreThereEnoughCoinsFor(coinsUsedForBossAbilities))
			{
				// The label shows the balance after this pending change, but nothing is deducted
				// until AcceptAbilities.
				m_CoinsLeft.text = (CurrencyEditorManager.Instance.CoinsAvailable - coinsUsedForBossAbilities).ToString() + " left";

				UpdateAbilities();
			}
			else
			{
                ShowNotEnoughCreditsMessage();

                // Restores this frame's snapshot without calling UpdateAbilities, so the bars keep
                // what was last drawn.
                m_staminaLevel = m_prevStaminaLevel;
                m_observationLevel = m_prevObservationLevel;
                m_noiseLevel = m_prevNoiseLevel;
            }
		}
		else
		{
			// With a refund the label can exceed the balance: 50 available and a difference of -10
			// shows "60 left".
			m_CoinsLeft.text = (CurrencyEditorManager.Instance.CoinsAvailable - coinsUsedForBossAbilities).ToString() + " left";

			UpdateAbilities();
		}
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

		int bossLevel = MapEditorManager.Instance.BossLevel;

		// Boss levels 0 to 3 each have a sprite; any other value leaves the current sprite
		// unchanged.
		switch(bossLevel)
		{
		case 0:
			m_BoosLevelSprite.spriteName = "boss_level_0";
			break;
		case 1:
			m_BoosLevelSprite.spriteName = "boss_level_1";
			break;
		case 2:
			m_BoosLevelSprite.spriteName = "boss_level_2";
			break;
		case 3:
			m_BoosLevelSprite.spriteName = "boss_level_3";
			break;
		}
		
		// Discards any unaccepted changes from an earlier opening.
		m_staminaLevel = MapEditorManager.Instance.BossAbilities.stamina;
		m_observationLevel = MapEditorManager.Instance.BossAbilities.observation;
		m_noiseLevel = MapEditorManager.Instance.BossAbilities.noise;

		m_BarCost.text = ((int)MapEditorManager.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.BOSS_ABILITY_BAR)).ToString();

		UpdateAbilities();
		
		// The label starts at the full balance, before any new press is priced.
		m_CoinsLeft.text = CurrencyEditorManager.Instance.CoinsAvailable.ToString() + " left";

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
	/// Sets the abilities.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="value">Value.</param>
	public void SetAbilityTo(eAbilityType type, int value)
	{
		// Sets a level and redraws the bars without pricing the change or updating the coin label.
		switch(type)
		{
		case eAbilityType.STAMINA:
			m_staminaLevel = value;
			break;
		case eAbilityType.OBSERVATION:
			m_observationLevel = value;
			break;
		case eAbilityType.NOISE:
			m_noiseLevel = value;
			break;
		}
		
		UpdateAbilities();
	}

	/// <summary>
	/// Updates the abilities.
	/// </summary>
	private void UpdateAbilities()
	{
		for(int i = 0; i < m_StaminaBars.Count; i++)
		{
			// Each boss level unlocks two bars: level 0 enables bars 0 and 1, and level 3 enables
			// bars 0 to 7. Bars past that are DISABLED, and pressing one in Update shows the
			// upgrade prompt.
			if(i < (MapEditorManager.Instance.BossLevel + 1) * 2)
			{
                // Within the unlocked range, bars below the level are ON, so a stamina level of 3
                // lights bars 0 to 2.
                if(i < m_staminaLevel)
                {
                    m_StaminaBars[i].SetState(AbilityBar.eAbilityBarState.ON);
                }
                else
                {
                    m_StaminaBars[i].SetState(AbilityBar.eAbilityBarState.OFF);
                }
			}
			else
			{
				m_StaminaBars[i].SetState(AbilityBar.eAbilityBarState.DISABLED);
			}
		}

		for(int i = 0; i < m_ObservationBars.Count; i++)
		{
			if(i < (MapEditorManager.Instance.BossLevel + 1) * 2)
			{
                if (i < m_observationLevel)
                {
                    m_ObservationBars[i].SetState(AbilityBar.eAbilityBarState.ON);
                }
                else
                {
                    m_ObservationBars[i].SetState(AbilityBar.eAbilityBarState.OFF);
                }
			}
			else
			{
				m_ObservationBars[i].SetState(AbilityBar.eAbilityBarState.DISABLED);
			}
		}

		for(int i = 0; i < m_NoiseBars.Count; i++)
		{
			if(i < (MapEditorManager.Instance.BossLevel + 1) * 2)
			{
                if (i < m_noiseLevel)
                {
                    m_NoiseBars[i].SetState(AbilityBar.eAbilityBarState.ON);
                }
                else
                {
                    m_NoiseBars[i].SetState(AbilityBar.eAbilityBarState.OFF);
                }
			}
			else
			{
				m_NoiseBars[i].SetState(AbilityBar.eAbilityBarState.DISABLED);
			}
		}
	}

	/// <summary>
	/// Accepts the abilities made to the boss
	/// </summary>
	public void AcceptAbilities()
	{
		// Uses the same pricing as CheckIfThereAreEnoughCredits, but this method does not check
		// the balance itself.
		int cost = 0;
		
		if (m_staminaLevel > 1)
		{
			cost += (m_staminaLevel - 1) * (int)MapEditorManager.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.BOSS_ABILITY_BAR);
		}
		
		if(m_observationLevel > 1)
		{
			cost += (m_observationLevel - 1) * (int)MapEditorManager.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.BOSS_ABILITY_BAR);
		}
		
		if(m_noiseLevel > 1)
		{
			cost += (m_noiseLevel - 1) * (int)MapEditorManager.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.BOSS_ABILITY_BAR);
		}
		
		int coinsUsedForBossAbilities = cost - CurrencyEditorManager.Instance.GetCoinsUsedForBossAbilities();

		MapEditorManager.Instance.BossAbilities.stamina = m_staminaLevel;
		MapEditorManager.Instance.BossAbilities.observation = m_observationLevel;
		MapEditorManager.Instance.BossAbilities.noise = m_noiseLevel;

		// Negating the difference charges coins for added bars and returns coins for removed ones.
		CurrencyEditorManager.Instance.AddRemoveCoins(-coinsUsedForBossAbilities);

		UIEditorManager.Instance.HideBossProperties();
	}

	/// <summary>
	/// Upgrade this instance.
	/// </summary>
	public void Upgrade()
	{
		// Closes this popup first so that the shop popup replaces it.
		Close ();
	    UIEditorManager.Instance.ShowShopPopup();
	}
}
