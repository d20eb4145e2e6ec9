/*
 * Base data for anything held or sold: coin and crystal prices, vendor page, slot and required
 * level. The constructor sets only the crystal price to zero and the description to empty, and
 * other numbers default to zero.
 */
namespace Brarovan.Inventory
{
    public class InventoryItemBase
    {
        public int Price { get; set; }

        public int PriceCrystal { get; set; }

        public string Name { get; set; }

        public int Id { get; set; }

        public int VendorPageIndex { get; set; }

        public string Description { get; set; }

        public string TextureName { get; set; }

        public int InventorySlot { get; set; }

        public int LevelRequired { get; set; }

        public InventoryItemBase()
        {
            this.PriceCrystal = 0;
            this.Description = "";
        }
    }
}
