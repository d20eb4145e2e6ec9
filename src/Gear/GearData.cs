/*
 * Serves as the fixed catalogue of equippable gear. getGear maps an integer id to a freshly built
 * Gear whose stats, prices, slot, texture path, vendor page and level requirement are hard-coded
 * in one switch case per id. Ids 0 to 55 are vendor stock grouped by slot, with trinkets at 50 to
 * 55 priced through PriceCrystal instead of Price. Ids 56 to 63 carry VendorPageIndex -1, Price 0
 * and LevelRequired 0. GearService turns stored ids back into Gear objects through this method, so
 * the case labels act as the persistent key for every item.
 */
using System;
using System.Linq;

namespace Brarovan.Gear
{
    /// <summary>
    /// Holds no state: the whole catalogue lives in the switch below. Adding an item means a new
    /// case with an unused id, and for vendor stock also widening the Enumerable.Range count in
    /// GearService.GetAvailableGear, which stops at 55.
    /// </summary>
    public static class GearData
    {
        /// <summary>
        /// Builds a new Gear on every call, so a caller that edits the returned object changes only
        /// its own copy and never the table. The Id inside each initializer equals its case label;
        /// keep them equal, because RemoveGearFromSlot removes and re-adds removed.Id from storage
        /// rather than the id it looked up.
        /// </summary>
        public static Gear getGear(int id)
        {
            // Fallback for any id with no case, such as a negative id or one above 63. The switch
            // has no default branch, so such ids return this plain Gear with whatever defaults the
            // Gear type gives instead of throwing.
            Gear gear = new Gear();

            // VendorPageIndex follows the slot in every case: 0 head, 1 neck, 2 chest, 3
            // bracelets, 4 arms, 5 belt, 6 legs, 7 shoes, 8 ring, 9 trinket, and -1 for items that
            // are not sold. Armor is 0 in every entry, so items differ only in Health, Speed,
            // Strength and Spirit.
            switch (id)
            {
                // Chest items are ids 0 and 2 to 5, with the neck item id 1 between them. Slot
                // membership comes from the Slot field and not from id ranges, so code should not
                // assume each slot is one contiguous block.
                case 0:
                    // Spirit is not assigned in this initializer or the next two, so for ids 0 to
                    // 2 it keeps the Gear default.
                    gear = new Gear() { Health = 6, Armor = 0, Id = 0, Name = "BASIC SHIRT", Price = 10, Slot = SlotEnum.Chest, Speed = 0, Strength = 2, TextureName = "Gear\\chest01", VendorPageIndex = 2, LevelRequired = 1};
                    break;
                case 1:
                    // First neck item. The other neck items are 6 to 10 for the vendor and 61
                    // among the unsold ones.
                    gear = new Gear() { Health = 0, Armor = 0, Id = 1, Name = "Greenstone neclace", Price = 20, Slot = SlotEnum.Neck, Speed = 1, Strength = 1, TextureName = "Gear\\neck01", VendorPageIndex = 1, LevelRequired = 2 };
                    break;
                case 2:
                    gear = new Gear() { Health = 10, Armor = 0, Id = 2, Name = "Knitted Shirt", Price = 40, Slot = SlotEnum.Chest, Speed = 2, Strength = 1, TextureName = "Gear\\chest02", VendorPageIndex = 2, LevelRequired = 4 };
                    break;
                case 3:
                    // Within each slot, level and price never drop as the id rises. Chest, for
                    // example, runs through levels 1, 4, 7, 11 and 15 at prices 10, 40, 145, 175
                    // and 380.
                    gear = new Gear() { Health = 30, Armor = 0, Id = 3, Name = "Strong Leather Shirt", Price = 145, Slot = SlotEnum.Chest, Speed = 0, Spirit = 3, Strength = 5, TextureName = "Gear\\chest03", VendorPageIndex = 2, LevelRequired = 7 };
                    break;
                case 4:
                    gear = new Gear() { Health = 58, Armor = 0, Id = 4, Name = "Mail", Price = 175, Slot = SlotEnum.Chest, Speed = 0, Spirit = 5, Strength = 14, TextureName = "Gear\\chest04", VendorPageIndex = 2, LevelRequired = 11 };
                    break;
                case 5:
                    gear = new Gear() { Health = 80, Armor = 0, Id = 5, Name = "Knights plate", Price = 380, Slot = SlotEnum.Chest, Speed = 0, Spirit = 10, Strength = 30, TextureName = "Gear\\chest05", VendorPageIndex = 2, LevelRequired = 15 };
                    break;
                case 6:
                    // Neck levels run 2, 5, 7, 9, 11 and 12 across ids 1 and 6 to 10, with prices
                    // 20, 60, 125, 195, 270 and 350.
                    gear = new Gear() { Health = 0, Armor = 0, Id = 6, Name = "Jade neclace", Price = 60, Slot = SlotEnum.Neck, Speed = 0, Strength = 2, Spirit = 6, TextureName = "Gear\\neck02", VendorPageIndex = 1, LevelRequired = 5 };
                    break;
                case 7:
                    gear = new Gear() { Health = 0, Armor = 0, Id = 7, Name = "Spirit of wood", Price = 125, Slot = SlotEnum.Neck, Speed = 0, Strength = 2, Spirit = 6, TextureName = "Gear\\neck03", VendorPageIndex = 1, LevelRequired = 7 };
                    break;
                case 8:
                    gear = new Gear() { Health = 0, Armor = 0, Id = 8, Name = "Inka's neclace", Price = 195, Slot = SlotEnum.Neck, Speed = 0, Strength = 10, Spirit = 7, TextureName = "Gear\\neck04", VendorPageIndex = 1, LevelRequired = 9 };
                    break;
                case 9:
                    // Raises only Health (35); Strength and Spirit are set to 0 explicitly here.
                    gear = new Gear() { Health = 35, Armor = 0, Id = 9, Name = "Neclace of Darkness", Price = 270, Slot = SlotEnum.Neck, Speed = 0, Strength = 0, Spirit = 0, TextureName = "Gear\\neck05", VendorPageIndex = 1, LevelRequired = 11 };
                    break;
                case 10:
                    // Speed 10 is this item's only non-zero stat.
                    gear = new Gear() { Health = 0, Armor = 0, Id = 10, Name = "WILLSPEED", Price = 350, Slot = SlotEnum.Neck, Speed = 10, Strength = 0, Spirit = 0, TextureName = "Gear\\neck06", VendorPageIndex = 1, LevelRequired = 12 };
                    break;
                case 11:
                    // Head items 11 to 16 sit on page 0. Their levels rise 1, 3, 6, 11, 13, 15 and
                    // their prices 10, 45, 200, 490, 570, 670.
                    gear = new Gear() { Health = 4, Armor = 0, Id = 11, Name = "Light hood", Price = 10, Slot = SlotEnum.Head, Speed = 1, Strength = 0, Spirit = 1, TextureName = "Gear\\head01", VendorPageIndex = 0, LevelRequired = 1 };
                    break;
                case 12:
                    gear = new Gear() { Health = 10, Armor = 0, Id = 12, Name = "Spiritual hood", Price = 45, Slot = SlotEnum.Head, Speed = 0, Strength = 1, Spirit = 10, TextureName = "Gear\\head02", VendorPageIndex = 0, LevelRequired = 3 };
                    break;
                case 13:
                    gear = new Gear() { Health = 30, Armor = 0, Id = 13, Name = "TEMPLE KNIGHT", Price = 200, Slot = SlotEnum.Head, Speed = 0, Strength = 9, Spirit = 0, TextureName = "Gear\\head03", VendorPageIndex = 0, LevelRequired = 6 };
                    break;
                case 14:
                    gear = new Gear() { Health = 75, Armor = 0, Id = 14, Name = "PLATE HELMET", Price = 490, Slot = SlotEnum.Head, Speed = 0, Strength = 15, Spirit = 0, TextureName = "Gear\\head04", VendorPageIndex = 0, LevelRequired = 11 };
                    break;
                case 15:
                    gear = new Gear() { Health = 100, Armor = 0, Id = 15, Name = "HELMET OF SPEED", Price = 570, Slot = SlotEnum.Head, Speed = 20, Strength = 0, Spirit = 0, TextureName = "Gear\\head05", VendorPageIndex = 0, LevelRequired = 13 };
                    break;
                case 16:
                    gear = new Gear() { Health = 100, Armor = 0, Id = 16, Name = "HELMET OF STRENGTH", Price = 670, Slot = SlotEnum.Head, Speed = 0, Strength = 30, Spirit = 0, TextureName = "Gear\\head06", VendorPageIndex = 0, LevelRequired = 15 };
                    break;
                case 17:
                    // Bracelet texture numbers do not follow id order: id 18 uses bracelets03, id
                    // 19 bracelets02 and id 20 bracelets06. Change a texture by its string, not by
                    // counting cases.
                    gear = new Gear() { Health = 8, Armor = 0, Id = 17, Name = "BASIC BRACELETS", Price = 10, Slot = SlotEnum.Bracelets, Speed = 0, Strength = 1, Spirit = 2, TextureName = "Gear\\bracelets01", VendorPageIndex = 3, LevelRequired = 2 };
                    break;
                case 18:
                    gear = new Gear() { Health = 50, Armor = 0, Id = 18, Name = "SPEEDY BRACELETS", Price = 120, Slot = SlotEnum.Bracelets, Speed = 7, Strength = 0, Spirit = 0, TextureName = "Gear\\bracelets03", VendorPageIndex = 3, LevelRequired = 6 };
                    break;
                case 19:
                    gear = new Gear() { Health = 50, Armor = 0, Id = 19, Name = "WARRIOR BRACELETS", Price = 365, Slot = SlotEnum.Bracelets, Speed = 0, Strength = 15, Spirit = 0, TextureName = "Gear\\bracelets02", VendorPageIndex = 3, LevelRequired = 9 };
                    break;
                case 20:
                    gear = new Gear() { Health = 55, Armor = 0, Id = 20, Name = "SPIRIT GUARDS", Price = 390, Slot = SlotEnum.Bracelets, Speed = 0, Strength = 0, Spirit = 40, TextureName = "Gear\\bracelets06", VendorPageIndex = 3, LevelRequired = 12 };
                    break;
                case 21:
                    // The last two items of the bracelet, glove, trouser and boot blocks share a
                    // price (500, 680, 600 and 580) and differ mainly in how the stats are spread.
                    gear = new Gear() { Health = 85, Armor = 0, Id = 21, Name = "BRACELETS OF STRENGTH", Price = 500, Slot = SlotEnum.Bracelets, Speed = 0, Strength = 40, Spirit = 0, TextureName = "Gear\\bracelets04", VendorPageIndex = 3, LevelRequired = 15 };
                    break;
                case 22:
                    gear = new Gear() { Health = 85, Armor = 0, Id = 22, Name = "BRACELETS OF SPEED", Price = 500, Slot = SlotEnum.Bracelets, Speed = 20, Strength = 0, Spirit = 20, TextureName = "Gear\\bracelets05", VendorPageIndex = 3, LevelRequired = 15 };
                    break;
                case 23:
                    // Arms items, on page 4, use texture names that start with hands.
                    gear = new Gear() { Health = 5, Armor = 0, Id = 23, Name = "WOODCUTTERS", Price = 10, Slot = SlotEnum.Arms, Speed = 0, Strength = 2, Spirit = 1, TextureName = "Gear\\hands01", VendorPageIndex = 4, LevelRequired = 3 };
                    break;
                case 24:
                    gear = new Gear() { Health = 16, Armor = 0, Id = 24, Name = "CAVALIER GLOVES", Price = 48, Slot = SlotEnum.Arms, Speed = 2, Strength = 6, Spirit = 0, TextureName = "Gear\\hands02", VendorPageIndex = 4, LevelRequired = 6 };
                    break;
                case 25:
                    gear = new Gear() { Health = 30, Armor = 0, Id = 25, Name = "MAIL GLOVES", Price = 240, Slot = SlotEnum.Arms, Speed = 0, Strength = 5, Spirit = 4, TextureName = "Gear\\hands03", VendorPageIndex = 4, LevelRequired = 9 };
                    break;
                case 26:
                    gear = new Gear() { Health = 70, Armor = 0, Id = 26, Name = "PLATE GLOVES", Price = 400, Slot = SlotEnum.Arms, Speed = 0, Strength = 12, Spirit = 5, TextureName = "Gear\\hands04", VendorPageIndex = 4, LevelRequired = 12 };
                    break;
                case 27:
                    gear = new Gear() { Health = 110, Armor = 0, Id = 27, Name = "GLOVES OF SPEED", Price = 680, Slot = SlotEnum.Arms, Speed = 20, Strength = 15, Spirit = 0, TextureName = "Gear\\hands05", VendorPageIndex = 4, LevelRequired = 15 };
                    break;
                case 28:
                    gear = new Gear() { Health = 110, Armor = 0, Id = 28, Name = "GLOVES OF STRENGTH", Price = 680, Slot = SlotEnum.Arms, Speed = 10, Strength = 35, Spirit = 0, TextureName = "Gear\\hands06", VendorPageIndex = 4, LevelRequired = 15 };
                    break;
                case 29:
                    // Belt levels step by exactly 3 per item: 2, 5, 8, 11, 14, 17 for ids 29 to
                    // 34.
                    gear = new Gear() { Health = 8, Armor = 0, Id = 29, Name = "BASIC BELT", Price = 6, Slot = SlotEnum.Belt, Speed = 1, Strength = 1, Spirit = 0, TextureName = "Gear\\belt01", VendorPageIndex = 5, LevelRequired = 2 };
                    break;
                case 30:
                    gear = new Gear() { Health = 18, Armor = 0, Id = 30, Name = "SKULL BELT", Price = 65, Slot = SlotEnum.Belt, Speed = 0, Strength = 3, Spirit = 3, TextureName = "Gear\\belt02", VendorPageIndex = 5, LevelRequired = 5 };
                    break;
                case 31:
                    gear = new Gear() { Health = 45, Armor = 0, Id = 31, Name = "WARRIOR BELT", Price = 270, Slot = SlotEnum.Belt, Speed = 5, Strength = 6, Spirit = 0, TextureName = "Gear\\belt03", VendorPageIndex = 5, LevelRequired = 8 };
                    break;
                case 32:
                    gear = new Gear() { Health = 30, Armor = 0, Id = 32, Name = "SLIM BELT", Price = 430, Slot = SlotEnum.Belt, Speed = 15, Strength = 0, Spirit = 0, TextureName = "Gear\\belt04", VendorPageIndex = 5, LevelRequired = 11 };
                    break;
                case 33:
                    gear = new Gear() { Health = 70, Armor = 0, Id = 33, Name = "STRONGMANS BELT", Price = 560, Slot = SlotEnum.Belt, Speed = 0, Strength = 20, Spirit = 10, TextureName = "Gear\\belt05", VendorPageIndex = 5, LevelRequired = 14 };
                    break;
                case 34:
                    gear = new Gear() { Health = 90, Armor = 0, Id = 34, Name = "SPIRIT BELT", Price = 570, Slot = SlotEnum.Belt, Speed = 0, Strength = 20, Spirit = 30, TextureName = "Gear\\belt06", VendorPageIndex = 5, LevelRequired = 17 };
                    break;
                case 35:
                    // Legs 35 to 40 end with Health 180 on their last two items, the highest
                    // Health among vendor items.
                    gear = new Gear() { Health = 15, Armor = 0, Id = 35, Name = "JEANS", Price = 20, Slot = SlotEnum.Legs, Speed = 0, Strength = 2, Spirit = 4, TextureName = "Gear\\legs01", VendorPageIndex = 6, LevelRequired = 3 };
                    break;
                case 36:
                    gear = new Gear() { Health = 28, Armor = 0, Id = 36, Name = "BATTLE TROUSERS", Price = 99, Slot = SlotEnum.Legs, Speed = 3, Strength = 8, Spirit = 0, TextureName = "Gear\\legs02", VendorPageIndex = 6, LevelRequired = 6 };
                    break;
                case 37:
                    gear = new Gear() { Health = 50, Armor = 0, Id = 37, Name = "MAIL CHINOS", Price = 190, Slot = SlotEnum.Legs, Speed = 0, Strength = 12, Spirit = 10, TextureName = "Gear\\legs03", VendorPageIndex = 6, LevelRequired = 9 };
                    break;
                case 38:
                    gear = new Gear() { Health = 80, Armor = 0, Id = 38, Name = "WARRIOR TROUSERS", Price = 445, Slot = SlotEnum.Legs, Speed = 0, Strength = 20, Spirit = 10, TextureName = "Gear\\legs04", VendorPageIndex = 6, LevelRequired = 13 };
                    break;
                case 39:
                    gear = new Gear() { Health = 180, Armor = 0, Id = 39, Name = "TROUSERS OF SPEED", Price = 600, Slot = SlotEnum.Legs, Speed = 20, Strength = 20, Spirit = 0, TextureName = "Gear\\legs05", VendorPageIndex = 6, LevelRequired = 16 };
                    break;
                case 40:
                    gear = new Gear() { Health = 180, Armor = 0, Id = 40, Name = "TROUSERS OF STRENGTH", Price = 600, Slot = SlotEnum.Legs, Speed = 0, Strength = 50, Spirit = 20, TextureName = "Gear\\legs06", VendorPageIndex = 6, LevelRequired = 16 };
                    break;
                case 41:
                    // Shoes end at LevelRequired 18 (id 46), the highest requirement in the table.
                    gear = new Gear() { Health = 5, Armor = 0, Id = 41, Name = "SANDALS", Price = 5, Slot = SlotEnum.Shoes, Speed = 2, Strength = 1, Spirit = 0, TextureName = "Gear\\shoes01", VendorPageIndex = 7, LevelRequired = 1 };
                    break;
                case 42:
                    gear = new Gear() { Health = 15, Armor = 0, Id = 42, Name = "JOYRNEY BOOTS", Price = 45, Slot = SlotEnum.Shoes, Speed = 3, Strength = 2, Spirit = 0, TextureName = "Gear\\shoes02", VendorPageIndex = 7, LevelRequired = 4 };
                    break;
                case 43:
                    gear = new Gear() { Health = 42, Armor = 0, Id = 43, Name = "MAIL BOOTS", Price = 135, Slot = SlotEnum.Shoes, Speed = 5, Strength = 9, Spirit = 0, TextureName = "Gear\\shoes03", VendorPageIndex = 7, LevelRequired = 8 };
                    break;
                case 44:
                    gear = new Gear() { Health = 70, Armor = 0, Id = 44, Name = "BATTLE BOOTS", Price = 395, Slot = SlotEnum.Shoes, Speed = 10, Strength = 30, Spirit = 0, TextureName = "Gear\\shoes04", VendorPageIndex = 7, LevelRequired = 13 };
                    break;
                case 45:
                    gear = new Gear() { Health = 100, Armor = 0, Id = 45, Name = "SPEEDYS", Price = 580, Slot = SlotEnum.Shoes, Speed = 30, Strength = 20, Spirit = 0, TextureName = "Gear\\shoes05", VendorPageIndex = 7, LevelRequired = 17 };
                    break;
                case 46:
                    gear = new Gear() { Health = 110, Armor = 0, Id = 46, Name = "SPIRIT BOOTS", Price = 580, Slot = SlotEnum.Shoes, Speed = 0, Strength = 20, Spirit = 40, TextureName = "Gear\\shoes06", VendorPageIndex = 7, LevelRequired = 18 };
                    break;
                case 47:
                    // Rings raise Speed, Strength and Spirit by the same amount (4, 8 and 30 for
                    // ids 47 to 49) and leave Health at 0.
                    gear = new Gear() { Health = 0, Armor = 0, Id = 47, Name = "SHINY RING", Price = 300, Slot = SlotEnum.Ring, Speed = 4, Strength = 4, Spirit = 4, TextureName = "Gear\\ring01", VendorPageIndex = 8, LevelRequired = 6 };
                    break;
                case 48:
                    gear = new Gear() { Health = 0, Armor = 0, Id = 48, Name = "GOLD RING", Price = 500, Slot = SlotEnum.Ring, Speed = 8, Strength = 8, Spirit = 8, TextureName = "Gear\\ring02", VendorPageIndex = 8, LevelRequired = 10 };
                    break;
                case 49:
                    // Gives +30 to three stats, 90 in total, at price 700.
                    gear = new Gear() { Health = 0, Armor = 0, Id = 49, Name = "DIAMOND RING", Price = 700, Slot = SlotEnum.Ring, Speed = 30, Strength = 30, Spirit = 30, TextureName = "Gear\\ring03", VendorPageIndex = 8, LevelRequired = 16 };
                    break;
                case 50:
                    // Trinkets 50 to 55 carry no stats. Each sets Price 0 and PriceCrystal 5 and
                    // describes its effect only in Description, where \n forces a line break in
                    // the displayed text. No field in this table encodes the described effect.
                    gear = new Gear() { Health = 0, Armor = 0, Id = 50, Name = "INNER FLAME", Price = 0, Slot = SlotEnum.Trinket, Speed = 0, Strength = 0, Spirit = 0, PriceCrystal=5, Description="Double XP from random \nfights", TextureName = "Gear\\trinket01", VendorPageIndex = 9, LevelRequired = 1 };
                    break;
                case 51:
                    // Same price, crystal cost and level as the other trinkets; only Name,
                    // Description and texture differ.
                    gear = new Gear() { Health = 0, Armor = 0, Id = 51, Name = "MEMORY OF ELEAS", Price = 0, Slot = SlotEnum.Trinket, Speed = 0, Strength = 0, Spirit = 0, PriceCrystal = 5, Description = "No random fights while equipped", TextureName = "Gear\\trinket02", VendorPageIndex = 9, LevelRequired = 1 };
                    break;
                case 52:
                    gear = new Gear() { Health = 0, Armor = 0, Id = 52, Name = "HUNTER'S SPIRIT", Price = 0, Slot = SlotEnum.Trinket, Speed = 0, Strength = 0, Spirit = 0, PriceCrystal = 5, Description = "Your energy restores \n2x faster", TextureName = "Gear\\trinket03", VendorPageIndex = 9, LevelRequired = 1 };
                    break;
                case 53:
                    gear = new Gear() { Health = 0, Armor = 0, Id = 53, Name = "NORTHERN STAR", Price = 0, Slot = SlotEnum.Trinket, Speed = 0, Strength = 0, Spirit = 0, PriceCrystal = 5, Description = "Increases walking speed \nby 50%", TextureName = "Gear\\trinket04", VendorPageIndex = 9, LevelRequired = 1 };
                    break;
                case 54:
                    gear = new Gear() { Health = 0, Armor = 0, Id = 54, Name = "FAT WALLET", Price = 0, Slot = SlotEnum.Trinket, Speed = 0, Strength = 0, Spirit = 0, PriceCrystal = 5, Description = "Double gold from \nrandom fights", TextureName = "Gear\\trinket05", VendorPageIndex = 9, LevelRequired = 1 };
                    break;
                case 55:
                    gear = new Gear() { Health = 0, Armor = 0, Id = 55, Name = "GEM MAGNET", Price = 0, Slot = SlotEnum.Trinket, Speed = 0, Strength = 0, Spirit = 0, PriceCrystal = 5, Description = "Increases change \nto loot gems by 50%", TextureName = "Gear\\trinket06", VendorPageIndex = 9, LevelRequired = 1 };
                    break;

// sepcial items
                case 56:
                    // Ids 56 to 63 set VendorPageIndex -1, Price 0 and LevelRequired 0.
                    // GetAvailableGear enumerates only ids 0 to 55, so these items are left out of
                    // its list.
                    gear = new Gear() { Health = 100, Armor = 0, Id = 56, Name = "Battle Bracelets", Price = 0, Slot = SlotEnum.Bracelets, Speed = 15, Strength = 40, Spirit = 0, TextureName = "Gear\\bracelets07", VendorPageIndex = -1, LevelRequired = 0 };
                    break;
                case 57:
                    gear = new Gear() { Health = 100, Armor = 0, Id = 57, Name = "Battle Belt", Price = 0, Slot = SlotEnum.Belt, Speed = 15, Strength = 42, Spirit = 0, TextureName = "Gear\\belt07", VendorPageIndex = -1, LevelRequired = 0 };
                    break;
                case 58:
                    // Shares the name BATTLE BOOTS with id 44, so Name cannot serve as a lookup
                    // key; Id is the only unique field.
                    gear = new Gear() { Health = 120, Armor = 0, Id = 58, Name = "BATTLE BOOTS", Price = 0, Slot = SlotEnum.Shoes, Speed = 10, Strength = 40, Spirit = 0, TextureName = "Gear\\shoes07", VendorPageIndex = -1, LevelRequired = 0 };
                    break;
                case 59:
                    gear = new Gear() { Health = 140, Armor = 0, Id = 59, Name = "BATTLE HELMET", Price = 0, Slot = SlotEnum.Head, Speed = 20, Strength = 45, Spirit = 0, TextureName = "Gear\\head07", VendorPageIndex = -1, LevelRequired = 0 };
                    break;
                case 60:
                    gear = new Gear() { Health = 160, Armor = 0, Id = 60, Name = "BATTLE GLOVES", Price = 0, Slot = SlotEnum.Arms, Speed = 20, Strength = 50, Spirit = 0, TextureName = "Gear\\hands07", VendorPageIndex = -1, LevelRequired = 0 };
                    break;
                case 61:
                    // Unlike the other items from 56 to 63, puts its bonus into Spirit 100 and
                    // Health 100 instead of Strength and Speed.
                    gear = new Gear() { Health = 100, Armor = 0, Id = 61, Name = "BATTLE NECKLACE", Price = 0, Slot = SlotEnum.Neck, Speed = 0, Strength = 0, Spirit = 100, TextureName = "Gear\\neck07", VendorPageIndex = -1, LevelRequired = 0 };
                    break;
                case 62:
                    gear = new Gear() { Health = 200, Armor = 0, Id = 62, Name = "BATTLE LEGGINS", Price = 0, Slot = SlotEnum.Legs, Speed = 30, Strength = 60, Spirit = 0, TextureName = "Gear\\legs07", VendorPageIndex = -1, LevelRequired = 0 };
                    break;
                case 63:
                    // Id 63 is the highest case; any larger id falls back to the plain Gear
                    // created at the start of the method.
                    gear = new Gear() { Health = 220, Armor = 0, Id = 63, Name = "BATTLE ARMOR", Price = 0, Slot = SlotEnum.Chest, Speed = 40, Strength = 80, Spirit = 0, TextureName = "Gear\\chest07", VendorPageIndex = -1, LevelRequired = 0 };
                    break;


            }
            // Returns either the matching case's object or the fallback, so the result is never
            // null.
            return gear;
        }

    }
}
