/*
 * Tracks the editor's coins: a total saved in PlayerPrefs and an in-memory available count, copied
 * from the total at Awake. CalculateAvailableCoins prices the current map (items, grid size
 * surcharge and boss ability bars) and deducts that sum through AddRemoveCoins, which updates both
 * counts unless LockWallet is set, and refreshes the UI.
 */
using System.Collections.Generic;
using UnityEngine;

public class CurrencyEditorManager : Singleton<CurrencyEditorManager>
{
    void Awake()
    {
        CoinsAvailable = CoinsTotal;
    }

    [System.NonSerialized]
    public bool LockWallet = false;
    [System.NonSerialized]
    public int CoinsAvailable;

    public int CoinsTotal
    {
        get
        {
            // On first read, when the flag key is not 1, it stores the flag and seeds the balance
            // with 200 coins.
            if (PlayerPrefs.GetInt("FreeCoins") != 1)
            {
                PlayerPrefs.SetInt("FreeCoins", 1);
                PlayerPrefs.SetInt("Coins", 200);
            }

            return PlayerPrefs.GetInt("Coins");
        }
        set
        {
            PlayerPrefs.SetInt("Coins", value);
        }
    }

    public void CalculateAvailableCoins(List<MapTile> mapTiles, MapEnums.eGridSize gridSize)
    {
        int i, x;
        MapTile mapTile;
        MapItem mapItem;

        int coins = 0;

        for (i = 0; i < mapTiles.Count; i++)
        {
            mapTile = mapTiles[i];

            for (x = 0; x < mapTile.MapItems.Count; x++)
            {
                mapItem = mapTile.MapItems[x];
                coins += (int)mapItem.Price;
            }
        }

        // Ten-by-ten grids add nothing. Larger grids add their price from MapPrices.
        switch(gridSize)
        {
            case MapEnums.eGridSize.TEN:
                break;
            case MapEnums.eGridSize.TWENTY:
                coins += (int)Singleton<MapEditorManager>.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.GRID_20x20);
                break;
            case MapEnums.eGridSize.THIRTY:
                coins += (int)Singleton<MapEditorManager>.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.GRID_30x30);
                break;
        }

        coins += GetCoinsUsedForBossAbilities();

        // Deducts from both the saved total and the available count, unless LockWallet is set.
        AddRemoveCoins(-coins);
        Singleton<UIEditorManager>.Instance.RefreshAvailableCoins();
    }

    public int GetCoinsUsedForBossAbilities()
    {
        int coins = 0;

        // The first bar of each ability is free. For example, stamina 3 with a bar price of 10
        // costs (3 - 1) × 10 = 20.
        if( Singleton<MapEditorManager>.Instance.BossAbilities.stamina > 1)
        {
            coins += (Singleton<MapEditorManager>.Instance.BossAbilities.stamina - 1) * (int)Singleton<MapEditorManager>.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.BOSS_ABILITY_BAR);
        }

        if (Singleton<MapEditorManager>.Instance.BossAbilities.observation > 1)
        {
            coins += (Singleton<MapEditorManager>.Instance.BossAbilities.observation - 1) * (int)Singleton<MapEditorManager>.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.BOSS_ABILITY_BAR);
        }

        if (Singleton<MapEditorManager>.Instance.BossAbilities.noise > 1)
        {
            coins += (Singleton<MapEditorManager>.Instance.BossAbilities.noise - 1) * (int)Singleton<MapEditorManager>.Instance.MapPrices.GetPriceFor(MapEnums.ePriceType.BOSS_ABILITY_BAR);
        }

        return coins;
    }

    public void AddRemoveCoins(int coins)
    {
        // While locked, balances stay unchanged, but the UI is still refreshed.
        if(LockWallet)
        {
            Singleton<UIEditorManager>.Instance.RefreshAvailableCoins();
            return;
        }

        CoinsTotal += coins;
        CoinsAvailable += coins;
        Singleton<UIEditorManager>.Instance.RefreshAvailableCoins();
    }

    public bool AreThereEnoughCoinsFor(int price)
    {
        // Checks only the in-memory available count, and an exact match passes.
        return price <= CoinsAvailable;
    }
}
