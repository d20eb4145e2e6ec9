/*
 * Builds the store catalogue anew on every call, so each caller gets its own item objects. The
 * list order differs from the Id order (3, 4, 1, 2, 5), so find items by Id or NameCode rather
 * than by position.
 */
using System.Collections.Generic;

namespace Brarovan.Currency
{
    public static class CurrencyStoreData
    {
        public static List<CurrencyStoreItem> GetAllItems()
        {
            List<CurrencyStoreItem> items = new List<CurrencyStoreItem>();
            CurrencyStoreItem battleEnergy10 = new CurrencyStoreItem { Name = "Battle Energy x 10", NameCode = "BattleEnergy10", CurrencyPrice = 1, Description = "Small pack of battle\nenergy", moneyPrice = 0.0M, Id = 3, TextureName = "GUI2\\epicenergy1" };
            items.Add(battleEnergy10);
            // Both energy packs share one texture and differ only in name, code, price and Id.
            CurrencyStoreItem battleEnergy50 = new CurrencyStoreItem { Name = "Battle Energy x 50", NameCode = "BattleEnergy50", CurrencyPrice = 4, Description = "Big pack of battle\nenergy", moneyPrice = 0.0M, Id = 4, TextureName = "GUI2\\epicenergy1" };
            items.Add(battleEnergy50);
            // Crystal is the only item with a money price and a zero CurrencyPrice; the others
            // have a moneyPrice of 0 and cost CurrencyPrice units instead.
            CurrencyStoreItem crystal = new CurrencyStoreItem { Name = "Crystal", NameCode = "Crystal", CurrencyPrice = 0, moneyPrice = 0.99M, Description = "Buy more crystals!", Id = 1, TextureName = "GUI\\crystal" };
            items.Add(crystal);
            CurrencyStoreItem potion = new CurrencyStoreItem { Name = "Full Health", NameCode = "fullhealth", CurrencyPrice = 1, moneyPrice = 0.0M, Description = "Fully recover your health", Id = 2, TextureName = "GUI2\\potion" };
            items.Add(potion);
            CurrencyStoreItem gold250 = new CurrencyStoreItem { Name = "250 gold coin", NameCode = "coins250", CurrencyPrice = 1, moneyPrice = 0.0M, Description = "Get 250 gold coin", Id = 5, TextureName = "GUI2\\rewardCoins" };
            items.Add(gold250);
            return items;

        }
    }
}
