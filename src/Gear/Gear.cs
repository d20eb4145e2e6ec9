/*
 * A wearable item: inventory base data plus its SlotEnum slot and five stat values.
 */
namespace Brarovan.Gear
{
    public class Gear:Inventory.InventoryItemBase
    {
        public SlotEnum Slot { get; set; }

        public int Strength { get; set; }

        public int Speed { get; set; }

        public int Health { get; set; }

        public int Armor { get; set; }

        public int Spirit { get; set; }
    }
}
