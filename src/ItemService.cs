/*
 * Makes the items, battles and levels the screens list from their data classes, and moves gear
 * between the stored inventory and the worn gear.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovan.Battles;
using Brarovan.Gear;
using Brarovan.Inventory;
using Brarovan.Level;

namespace Brarovan
{
    public static class ItemService
    {
        /// <summary>
        /// The items carried and not worn, one Gear per inventory id.
        /// </summary>
        public static List<InventoryItemBase> GetInventory(List<int> inventoryIds, List<int> gearIds)
        {
            return inventoryIds.Where(id => !gearIds.Contains(id))
                .Select(id => (InventoryItemBase)GearData.getGear(id)).ToList();
        }

        public static List<Gear.Gear> GetGear(List<int> gearIds)
        {
            return gearIds.Select(id => GearData.getGear(id)).ToList();
        }

        public static void AddItemToInventory(int gearId)
        {
            List<int> inventory = GetList(StorageKeys.Inventory);
            inventory.Add(gearId);
            StorageService.Save(inventory, StorageKeys.Inventory);
        }

        public static void RemoveItemFromInventory(int gearId)
        {
            List<int> inventory = GetList(StorageKeys.Inventory);
            inventory.Remove(gearId);
            StorageService.Save(inventory, StorageKeys.Inventory);
        }

        /// <summary>
        /// Wears an item from the inventory.
        /// </summary>
        public static void AddItemToGear(int gearId)
        {
            List<int> gear = GetList(StorageKeys.Gear);
            gear.Add(gearId);
            StorageService.Save(gear, StorageKeys.Gear);
            RemoveItemFromInventory(gearId);
        }

        /// <summary>
        /// Takes a worn item off, back to the inventory.
        /// </summary>
        public static void RemoveItemToGear(int gearId)
        {
            List<int> gear = GetList(StorageKeys.Gear);
            gear.Remove(gearId);
            StorageService.Save(gear, StorageKeys.Gear);
            AddItemToInventory(gearId);
        }

        /// <summary>
        /// All battles, in id order.
        /// </summary>
        public static List<Battle> GetBattles()
        {
            return Enumerable.Range(0, 8).Select(id => BattleData.GetBattle(id)).ToList();
        }

        /// <summary>
        /// The levels of the map, 1 to 8.
        /// </summary>
        public static List<LevelListItem> GetLevels()
        {
            return Enumerable.Range(1, 8).Select(id => LevelData.GetLevel(id)).ToList();
        }

        private static List<int> GetList(string key)
        {
            return StorageService.GetList(key) ?? new List<int>();
        }
    }
}
