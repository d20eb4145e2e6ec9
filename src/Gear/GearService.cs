/*
 * Builds on GearData: lists the vendor catalogue and unequips whatever occupies a given item's
 * slot, moving it from storage.Gear to storage.Inventory.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brarovan.Gear
{
    public static class GearService
    {
        public static List<Gear> GetAvailableGear()
        {
            var gearList = new List<Gear>();
            // Range(0, 56) yields ids 0 to 55, skipping 56 to 63.
            foreach (int id in Enumerable.Range(0, 56))
            {
                gearList.Add(GearData.getGear(id));
            }

            return gearList;
        }


        public static void RemoveGearFromSlot(int gearId, Storage storage)
        {
            var gears = new List<Gear>();
            var slot = GearData.getGear(gearId).Slot;

            foreach (var id in storage.Gear)
            {
                gears.Add(GearData.getGear(id));  
            }

            // Throws if two equipped items share that slot; finding none leaves storage unchanged.
            var removed = gears.SingleOrDefault(p => p.Slot == slot);
            if (removed != null)
            {
                storage.Gear.Remove(removed.Id);
                storage.Inventory.Add(removed.Id);
            }
        }

    }
}
