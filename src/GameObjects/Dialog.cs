/*
 * Shows one modal dialog of the game and turns clicks on it into changes to the player's saved
 * state. The constructor fixes the frame rectangle and texture from the DialogSize, then places
 * and flags the buttons that the DialogType needs. Draw paints the frame, the DialogContent and
 * that type's buttons, and UpdateMouse hit-tests a click against the same rectangles and runs that
 * type's action. Most actions edit Game.storage, call SaveChanges, log an Action through
 * MobileService when Game.internetConnectionAvailable is set, and finish with Game.DestroyDialog.
 * Update closes the dialog by itself once the game clock passes CloseTime while AutoClose is set,
 * and the integer _data names the subject each type acts on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Brarovan.Level;
using Brarovan.Skills;
using Brarovan.Currency;
using Brarovan.Gear;

namespace Brarovan.GameObjects
{
    /// <summary>
    /// Built once per shown dialog. _type is assigned only in the constructor, so the layout,
    /// drawing and click handling stay fixed for the dialog's life, but _content can be replaced,
    /// as the PurchaseGem branch of UpdateMouse does before it opens a new gear dialog.
    /// </summary>
    public class Dialog
    {
        /// <summary>
        /// Drawn at the frame's top-left corner by Draw; a BattlePreview dialog also reads BossTier
        /// from it when it starts a battle.
        /// </summary>
        public DialogContent _content { get; set; }

        /// <summary>
        /// Frame position and size on screen. Every button rectangle built in the constructor is an
        /// offset from it, so it must be set before the button layout runs; X is 425 and Y is 120
        /// for every size, and only the height differs.
        /// </summary>
        private Rectangle _rectangle { get; set; }
        private DialogSize _size;
        private Texture2D _texture { get; set; }

        /// <summary>
        /// Chooses the button layout in the constructor, the buttons drawn in Draw, the click
        /// handling in UpdateMouse and the exit path in Close.
        /// </summary>
        private DialogType _type;
        /// <summary>
        /// The constructor creates all thirteen button fields for every dialog type, so none is
        /// null; only the buttons a type uses get a Rect and a Visible flag.
        /// </summary>
        private DialogButton btnClose;
        private DialogButton btnCancel;
        private DialogButton btnStart;
        private DialogButton btnLearn;
        private DialogButton btnUpgrade;
        private DialogButton btnBuy;
        private DialogButton btnOk;
        private DialogButton btnEquip;
        private DialogButton btnSell;
        private DialogButton btnTakeOff;
        private DialogButton btnBattle;
        private DialogButton btnRebirth;
        private DialogButton btnGetmore;

        /// <summary>
        /// Gem slot animation for the Gear type, created only when the gear holds fewer than six
        /// gems; otherwise it stays null, which Draw checks before using it.
        /// </summary>
        public Animation gemAnim;

        /// <summary>
        /// When true, Update calls Close once the total game time passes CloseTime. Passing a close
        /// time to the constructor turns it on, and BattleLose and BattleWin turn it on even
        /// without one; CloseTime then keeps its default of zero, so the first Update with a
        /// positive total game time closes the dialog.
        /// </summary>
        public bool AutoClose { get; set; }
        public TimeSpan CloseTime { get; set; }

        /// <summary>
        /// Per-type subject: the gem id for BuyGem and PurchaseGem, a gear id for Gear, Inventory,
        /// EquipNow and BuyItem, a skill id for the skill types, a chest id for Chest, a store item
        /// id for BuyConsumeable, the argument to InitLevel, SetUpBattle or EndBattle for
        /// BeginLevel, BattlePreview and BattleWin, and for RebirthBattle a value where 1 counts an
        /// online loss on cancel.
        /// </summary>
        private int _data { get; set; }

        /// <summary>
        /// Shared game object: every action reads and writes through Game.storage and calls back
        /// into Game to open, replace or remove dialogs and to change screens or sounds.
        /// </summary>
        public Game1 Game;
        /// <summary>
        /// Overlay opened from the empower area of a Gear or Inventory dialog. While it is visible
        /// it is drawn over the dialog and takes every click instead of the dialog's own buttons.
        /// </summary>
        private Screens.Empower EmpowerScreen;
        /// <summary>
        /// Gear that the PurchaseGem OK click attaches the gem to; it must be assigned before that
        /// click, because the handler reads its Id.
        /// </summary>
        public Gear.Gear CurrentGear { get; set; }
        /// <summary>
        /// Price read by BuyGem and PurchaseGem clicks and by Draw for PurchaseGem. For BuyGem the
        /// value 1 means one unit of PlayerCurrency and any other value is an amount of gold;
        /// PurchaseGem always treats it as gold.
        /// </summary>
        public int AttachCost { get; set; }

        /// <summary>
        /// The data value, size and optional close time are stored before the layout switch,
        /// because the Gear and skill cases read _data and Game.storage while they decide which
        /// buttons to place.
        /// </summary>
        public Dialog(DialogSize size, DialogType type, DialogContent content, Game1 game, int data, TimeSpan? closetime = null)
        {
            Game = game;
            _data = data;
            _size = size;

            AutoClose = false;
            if (closetime != null)
            {
                CloseTime = closetime.Value;
                AutoClose = true;
            }

            // The three sizes share the same top-left corner and width of 517 and differ only in
            // texture and height: 600, 480 or 410 pixels.
            switch (size)
            {
                case DialogSize.Large:
                    _rectangle = new Rectangle(425, 120, 517, 600);
                    _texture = TextureEngine.GetTexture("GUI2\\dialogbig");
                    break;
                case DialogSize.Medium:
                    _rectangle = new Rectangle(425, 120, 517, 480);
                    _texture = TextureEngine.GetTexture("GUI2\\dialogmedium");
                    break;
                case DialogSize.Small:
                    _rectangle = new Rectangle(425, 120, 517, 410);
                    _texture = TextureEngine.GetTexture("GUI2\\dialogsmall");
                    break;
            }
            _type = type;

            #region Create Buttons

            btnClose = new DialogButton(DialogButtonType.CloseSmall);
            btnStart = new DialogButton(DialogButtonType.Start);
            btnCancel = new DialogButton(DialogButtonType.Cancel);
            btnLearn = new DialogButton(DialogButtonType.Learn);
            btnUpgrade = new DialogButton(DialogButtonType.Upgrade);
            btnBuy = new DialogButton(DialogButtonType.Buy);
            btnSell = new DialogButton(DialogButtonType.Sell);
            btnEquip = new DialogButton(DialogButtonType.Equip);
            btnOk = new DialogButton(DialogButtonType.Ok);
            btnTakeOff = new DialogButton(DialogButtonType.TakeOff);
            btnBattle = new DialogButton(DialogButtonType.Battle);
            btnRebirth = new DialogButton(DialogButtonType.Rebirth);
            btnGetmore = new DialogButton(DialogButtonType.Getmore);

            // Standard layout: a left slot at X+102 and a right slot at X+279, each 141 by 34,
            // with its top 85 pixels above the frame's bottom. For a Medium frame that top is
            // 120+480-85 = 515, so Cancel sits at (527, 515) and the right button at (704, 515).
            switch (type)
            {
                case DialogType.BuyGem:
                    btnCancel.Rect = new Rectangle(_rectangle.X + 102, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnCancel.Visible = true;
                    btnBuy.Rect = new Rectangle(_rectangle.X + 279, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnBuy.Visible = true;
                    break;
                case DialogType.PurchaseGem:
                    btnCancel.Rect = new Rectangle(_rectangle.X + 102, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnCancel.Visible = true;
                    btnOk.Rect = new Rectangle(_rectangle.X + 279, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnOk.Visible = true;
                    break;
                case DialogType.BuyConsumeable:
                    btnCancel.Rect = new Rectangle(_rectangle.X + 102, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnCancel.Visible = true;
                    btnBuy.Rect = new Rectangle(_rectangle.X + 279, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnBuy.Visible = true;
                    break;
                case DialogType.PurchaseGranted:
                    btnOk.Rect = new Rectangle(_rectangle.X + 279, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnOk.Visible = true;
                    break;
                case DialogType.Reward:
                    btnOk.Rect = new Rectangle(_rectangle.X + 279, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnOk.Visible = true;
                    break;
                case DialogType.GetCrystals:
                    btnCancel.Rect = new Rectangle(_rectangle.X + 102, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnCancel.Visible = true;
                    break;
                case DialogType.RebirthLevel:
                    btnCancel.Rect = new Rectangle(_rectangle.X + 102, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnCancel.Visible = true;
                    // Rebirth and Getmore share one rectangle: Draw shows only one of them
                    // depending on PlayerCurrency, and UpdateMouse tests that rectangle once
                    // through btnRebirth.
                    btnRebirth.Rect = new Rectangle(_rectangle.X + 279, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnRebirth.Visible = true;
                    btnGetmore.Rect = new Rectangle(_rectangle.X + 279, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnGetmore.Visible = true;
                    break;
                case DialogType.RebirthBattle:
                    btnCancel.Rect = new Rectangle(_rectangle.X + 102, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnCancel.Visible = true;
                    btnRebirth.Rect = new Rectangle(_rectangle.X + 279, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnRebirth.Visible = true;
                    btnGetmore.Rect = new Rectangle(_rectangle.X + 279, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnGetmore.Visible = true;
                    break;
                case DialogType.GearPrize:
                    btnClose.Rect = new Rectangle(_rectangle.X + 279, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnClose.Visible = false;
                    break;
                case DialogType.EquipNow:
                    btnCancel.Rect = new Rectangle(_rectangle.X + 102, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnCancel.Visible = true;
                    btnEquip.Rect = new Rectangle(_rectangle.X + 279, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnEquip.Visible = true;
                    break;
                case DialogType.Gem:
                    btnClose.Rect = new Rectangle(_rectangle.X + 279, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnClose.Visible = false;
                    break;
                case DialogType.Chest:
                    btnOk.Rect = new Rectangle(_rectangle.X + 279, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnOk.Visible = true;
                    break;
                case DialogType.ExitLevel:
                    btnCancel.Rect = new Rectangle(_rectangle.X + 102, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnCancel.Visible = true;
                    btnOk.Rect = new Rectangle(_rectangle.X + 279, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnOk.Visible = true;
                    break;
                case DialogType.Inventory:
                    btnCancel.Rect = new Rectangle(_rectangle.X + 102, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnCancel.Visible = true;
                    btnEquip.Rect = new Rectangle(_rectangle.X + 279, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnEquip.Visible = true;
                    break;
                case DialogType.Gear:
                    // Position of the next free gem slot: each attached gem moves the animation 45
                    // pixels right from 577, so two gems give x = 577 + 90 = 667. With six or more
                    // gems no animation is created and gemAnim stays null.
                    int nr = game.storage.GetGearGems(_data).Count;
                    int x = 577 + (nr * 45);
                    if (nr < 6)
                    {
                        gemAnim = new Animation(0, 0);
                        gemAnim.Initialize(TextureEngine.GetTexture("Gems\\gemanim"), new Vector2(x, 462), 43, 43, 80, Color.White, 0.9f, true);
                    }
                    // TakeOff takes the right slot and Cancel the left; the click handler for this
                    // type tests TakeOff with its exact rectangle, without the 20-pixel vertical
                    // margin the other buttons get.
                    btnTakeOff.Rect = new Rectangle(_rectangle.X + 279, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnTakeOff.Visible = true;
                    //gear dialog can be closed by pressing cancel only
                    btnCancel.Rect = new Rectangle(_rectangle.X + 102, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnCancel.Visible = true;
                    break;
                case DialogType.LevelUp:
                    btnClose.Rect = new Rectangle(_rectangle.X + 279, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnClose.Visible = false;
                    break;
                case DialogType.BossFound:
                    // BossFound uses a single wider button, 202 pixels, starting at X+164 instead
                    // of the two standard slots.
                    btnBattle.Rect = new Rectangle(_rectangle.X + 164, _rectangle.Y + _rectangle.Height - 85, 202, 34);
                    btnBattle.Visible = false;
                    break;
                case DialogType.BattleLose:
                    // BattleLose and BattleWin place no buttons of their own and set AutoClose, so
                    // Close decides how each one ends the battle.
                    AutoClose = true;
                    break;
                case DialogType.BattlePreview:
                    // BattlePreview and BeginLevel pair Cancel in the left slot with Start in the
                    // right one; BeginLevel also positions Close in the right slot, on the same
                    // rectangle as Start.
                    btnCancel.Rect = new Rectangle(_rectangle.X + 102, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnCancel.Visible = true;
                    btnStart.Rect = new Rectangle(_rectangle.X + 279, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnStart.Visible = false;
                    break;
                case DialogType.BeginLevel:
                    btnClose.Rect = new Rectangle(_rectangle.X + 279, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnClose.Visible = false;
                    btnCancel.Rect = new Rectangle(_rectangle.X + 102, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnCancel.Visible = true;

                    btnStart.Rect = new Rectangle(_rectangle.X + 279, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnStart.Visible = false;

                    break;
                case DialogType.BattleWin:
                    AutoClose = true;
                    break;
                case DialogType.SkillNew:
                    btnCancel.Rect = new Rectangle(_rectangle.X + 102, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnCancel.Visible = true;
                    // Learn is offered only when the player has a skill point, does not yet own
                    // skill _data and already owns the skill named by RequiresInt, which is read
                    // from the level-1 entry SkillData returns for this id.
                    Skill skillNew = SkillData.Get(_data, 1);
                    if (Game.storage.PlayerSkillPoints > 0 && !Game.storage.PlayerSkills.Contains(_data))
                    {
                        if (Game.storage.PlayerSkills.Contains(skillNew.RequiresInt))
                        {
                            // The skill and BuyItem dialogs put their right-hand button at X+275
                            // rather than X+279.
                            btnLearn.Rect = new Rectangle(_rectangle.X + 275, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                            btnLearn.Visible = true;
                        }
                    }
                    break;
                case DialogType.SkillUpgrade:
                case DialogType.SkillUpgradeConfirm:
                    btnCancel.Rect = new Rectangle(_rectangle.X + 102, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnCancel.Visible = true;
                    // Upgrade is offered while the stored level of skill _data is below 3;
                    // SkillLevels must already hold an entry for _data, or the lookup fails while
                    // the dialog is being built.
                    if (Game.storage.SkillLevels[_data] < 3)
                    {
                        btnUpgrade.Rect = new Rectangle(_rectangle.X + 275, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                        btnUpgrade.Visible = true;
                    }
                    break;
                case DialogType.BuyItem:
                    btnCancel.Rect = new Rectangle(_rectangle.X + 102, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnCancel.Visible = true;
                    btnBuy.Rect = new Rectangle(_rectangle.X + 275, _rectangle.Y + _rectangle.Height - 85, 141, 34);
                    btnBuy.Visible = true;
                    break;
            }
            #endregion

            _content = content;
        }

        /// <summary>
        /// Paints the frame stretched to _rectangle, then the content relative to its top-left
        /// corner, then the buttons for the current type, and last the Empower overlay, so the
        /// overlay lies on top of everything else.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(_texture, _rectangle, Color.White);
            _content.Draw(spriteBatch, new Vector2(_rectangle.X, _rectangle.Y));

            switch (_type)
            {
                case DialogType.BuyConsumeable:
                    btnCancel.Draw(spriteBatch);
                    btnBuy.Draw(spriteBatch);
                    break;
                case DialogType.PurchaseGranted:
                    btnOk.Draw(spriteBatch);
                    break;
                case DialogType.Reward:
                    btnOk.Draw(spriteBatch);
                    break;
                case DialogType.GetCrystals:
                    btnCancel.Draw(spriteBatch);
                    break;
                case DialogType.GearPrize:
                    btnClose.Draw(spriteBatch);
                    break;
                case DialogType.Chest:
                    btnOk.Draw(spriteBatch);
                    break;
                case DialogType.PurchaseGem:
                    btnCancel.Draw(spriteBatch);
                    // OK appears only when the player has at least AttachCost gold; otherwise a
                    // hint text is drawn at a fixed screen position, and the click handler repeats
                    // the same gold test so nothing happens on a shortfall.
                    if (Game.storage.PlayerGold >= AttachCost)
                    {
                        btnOk.Draw(spriteBatch);
                    }
                    else
                    {
                        spriteBatch.DrawString(TextureEngine.GetFont(6),
                            "You can buy coins with crystal!",
                            new Vector2(570, 410),
                            Color.White);
                    }
                    break;
                case DialogType.ExitLevel:
                    btnCancel.Draw(spriteBatch);
                    btnOk.Draw(spriteBatch);
                    break;
                case DialogType.EquipNow:
                    btnEquip.Draw(spriteBatch);
                    btnCancel.Draw(spriteBatch);
                    break;
                case DialogType.Inventory:
                    btnEquip.Draw(spriteBatch);
                    btnCancel.Draw(spriteBatch);
                    break;
                case DialogType.Gear:
                    btnTakeOff.Draw(spriteBatch);
                    btnCancel.Draw(spriteBatch);
                    // The gem animation advances inside Draw using the game's current time, so it
                    // moves once per drawn frame rather than in Update.
                    if (gemAnim != null)
                    {
                        gemAnim.Update(Game.currentGameTime);
                        gemAnim.Draw(spriteBatch, false);
                    }
                    break;
                case DialogType.LevelUp:
                    btnClose.Draw(spriteBatch);
                    break;
                case DialogType.Gem:
                    btnClose.Draw(spriteBatch);
                    break;
                case DialogType.BossFound:
                    btnBattle.Draw(spriteBatch);
                    break;
                case DialogType.BattlePreview:
                    btnCancel.Draw(spriteBatch);
                    btnStart.Draw(spriteBatch);
                    break;
                case DialogType.BeginLevel:
                    btnCancel.Draw(spriteBatch);
                    btnStart.Draw(spriteBatch);
                    break;
                // Learn and Upgrade are drawn only when the constructor flagged them visible, so
                // their presence is fixed when the dialog is built; a later change to skill
                // points, owned skills or levels does not show or hide them.
                case DialogType.SkillNew:
                    btnCancel.Draw(spriteBatch);
                    if (btnLearn.Visible)
                    {
                        btnLearn.Draw(spriteBatch);
                    }
                    break;
                case DialogType.SkillUpgrade:
                case DialogType.SkillUpgradeConfirm:
                    btnCancel.Draw(spriteBatch);
                    if (btnUpgrade.Visible)
                    {
                        btnUpgrade.Draw(spriteBatch);
                    }
                    break;
                case DialogType.BuyItem:
                    btnCancel.Draw(spriteBatch);
                    btnBuy.Draw(spriteBatch);
                    break;
                case DialogType.BuyGem:
                    btnCancel.Draw(spriteBatch);
                    btnBuy.Draw(spriteBatch);
                    break;
                case DialogType.RebirthLevel:
                case DialogType.RebirthBattle:
                    btnCancel.Draw(spriteBatch);
                    // Same rectangle, two buttons: Rebirth while PlayerCurrency is above zero,
                    // Getmore when it is zero or less.
                    if (Game.storage.PlayerCurrency > 0)
                    {
                        btnRebirth.Draw(spriteBatch);
                    }
                    else
                    {
                        btnGetmore.Draw(spriteBatch);
                    }
                    break;
            }

            if (EmpowerScreen != null && EmpowerScreen.Visible)
            {
                EmpowerScreen.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Handles only time-based closing; all input arrives through UpdateMouse. Example: a
        /// dialog built with a close time of 12 s closes on the first Update after the total game
        /// time exceeds 12 s.
        /// </summary>
        public void Update(GameTime gametime)
        {
            if (AutoClose)
            {
                if (gametime.TotalGameTime > CloseTime)
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// Ends the dialog according to its type. BattleLose removes the dialog and then calls
        /// EndBattle with -1, BattleWin passes _data to EndBattle and does not call DestroyDialog
        /// here, and every other type, BattleStart included, only removes the dialog.
        /// </summary>
        public void Close()
        {
            switch (_type)
            {
                case DialogType.BattleLose:
                    Game.DestroyDialog(false);
                    Game.EndBattle(-1);
                    break;
                case DialogType.BattleWin:
                    Game.EndBattle(_data);
                    break;
                case DialogType.BattleStart:
                default:
                    Game.DestroyDialog(false);
                    break;
            }
        }
        
        /// <summary>
        /// Handles one click at screen position (x, y). Order matters: an open Empower overlay
        /// takes the click and returns; then come the empower area, the shared Cancel test and the
        /// type's own buttons. Most button tests use strict bounds and widen the button 20 pixels
        /// above and below, so a Medium-frame button at y 515, height 34, answers clicks with y
        /// from 496 to 568.
        /// </summary>
        public void UpdateMouse(int x, int y)
        {
            if (EmpowerScreen != null && EmpowerScreen.Visible)
            {
                EmpowerScreen.UpdateMouse(x, y);
                return;
            }

            //check empower button aria
            if (_type == DialogType.Gear || _type == DialogType.Inventory)
            {
                // The empower area uses fixed screen coordinates rather than an offset from the
                // frame, and unlike the buttons its bounds are inclusive on every edge.
                Screens.Buttons.ButtonBase btnEmpower = new Screens.Buttons.ButtonBase(new Rectangle(546, 413, 284, 73));
                if (x >= btnEmpower.Position.X && x <= btnEmpower.Position.X + btnEmpower.Position.Width &&
                    y >= btnEmpower.Position.Y && y <= btnEmpower.Position.Y + btnEmpower.Position.Height)
                {
                    // Empower opens only while the gear holds fewer than six gems, the same limit
                    // as the gem slot animation; the dialog passes itself to the overlay, and
                    // NextClickIn is first moved 700 ms past the current game time.
                    if (Game.storage.GetGearGems(_data).Count < 6)
                    {
                        Game.NextClickIn = Game.currentGameTime.TotalGameTime.Add(TimeSpan.FromMilliseconds(700));
                        EmpowerScreen = new Screens.Empower(_data, this);
                    }
                }
            }

            // Cancel is tested for every type, whether or not that type placed it, and it is the
            // only exit that calls DestroyDialog with true. The type switch below still runs after
            // a Cancel hit.
            if (x > btnCancel.Rect.X && x < btnCancel.Rect.X + btnCancel.Rect.Width &&
                y > btnCancel.Rect.Y - 20 && y < btnCancel.Rect.Y + btnCancel.Rect.Height + 20)
            {
                Game.DestroyDialog(true);
                // Cancelling RebirthLevel or GetCrystals leaves for the main screen: all sound
                // stops and the market track is queued from now until three days of game time
                // later.
                if (_type == DialogType.RebirthLevel || _type == DialogType.GetCrystals)
                {
                    Game.StateMachine.State = Brarovan.StateMachines.GameState.MainScreen;
                    this.Game.soundEngine.StopAll(true);
                    this.Game.soundEngine.AddToPlaylist("Sounds\\market", this.Game.currentGameTime.TotalGameTime,
                        this.Game.currentGameTime.TotalGameTime.Add(new TimeSpan(3, 0, 0, 0)), true, 0.9f);
                }
                else if (_type == DialogType.RebirthBattle)
                {
                    // Cancelling a battle rebirth restores the health the hero had before the
                    // battle and refreshes its health bar before returning to the main screen.
                    Game.player.Hero.Health = Game.healthBeforeBattle;
                    Game.player.Hero.healtbar.Update(Game.player.Hero.Health, Game.player.Hero.MaxHealth);

                    Game.StateMachine.State = Brarovan.StateMachines.GameState.MainScreen;
                    this.Game.soundEngine.StopAll(true);
                    this.Game.soundEngine.AddToPlaylist("Sounds\\market", this.Game.currentGameTime.TotalGameTime,
                        this.Game.currentGameTime.TotalGameTime.Add(new TimeSpan(3, 0, 0, 0)), true, 0.9f);
                    // With _data equal to 1 the cancel also adds one to OnlineLosses and saves it
                    // at once.
                    if (_data == 1)
                    {
                        //player left next boss dialog unresponded...
                        Game.storage.OnlineLosses = Game.storage.OnlineLosses + 1;
                        Game.storage.SaveChanges();
                    }
                }
            }

            // Type-specific buttons. Each case repeats the hit test for its own button, and most
            // also require the button's Visible flag.
            switch (_type)
            {
                case DialogType.BuyGem:
                    if (btnBuy.Visible && 
                        x > btnBuy.Rect.X && x < btnBuy.Rect.X + btnBuy.Rect.Width &&
                        y > btnBuy.Rect.Y - 20 && y < btnBuy.Rect.Y + btnBuy.Rect.Height + 20)
                    {
                        // Affordability follows AttachCost: 1 needs PlayerCurrency above zero, any
                        // other value needs at least that much gold. Example: AttachCost 250 with
                        // 200 gold fails, and the break leaves the dialog open with nothing spent.
                        bool affordable = false;
                        if (AttachCost == 1)
                        {
                            if (Game.storage.PlayerCurrency > 0)
                            {
                                affordable = true;
                            }
                        }
                        else
                        {
                            if (Game.storage.PlayerGold >= AttachCost)
                            {
                                affordable = true;
                            }
                        }

                        if (!affordable)    break;

                        // The gem id goes into PlayerGems before the price is taken, and both
                        // changes are stored by a single SaveChanges call.
                        Game.storage.PlayerGems.Add(_data);
                        if (AttachCost == 1)
                        {
                            Game.storage.PlayerCurrency -= 1;
                        }
                        else
                        {
                            Game.storage.PlayerGold -= AttachCost;
                        }
                        Game.storage.SaveChanges();
                        // Both data fields of this log entry carry the gem id.
                        if (Game.internetConnectionAvailable)
                        {
                            MobileService.Insert<Action>(new Action()
                            {
                                playerid = Game.storage.PlayerName,
                                action = MobileService.PlayerAction.GemPurchase,
                                data1 = _data,
                                data2 = _data
                            });
                        }
                        //sound
                        Game.soundEngine.AddToPlaylist("Sounds\\coins", Game.currentGameTime.TotalGameTime,
                            Game.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 1)), false, 1f);
                        Game.DestroyDialog(false);
                        //don't automatically re-open gear dialog...
                    }
                    break;
                case DialogType.PurchaseGem:
                    if (btnOk.Visible &&
                        x > btnOk.Rect.X && x < btnOk.Rect.X + btnOk.Rect.Width &&
                        y > btnOk.Rect.Y - 20 && y < btnOk.Rect.Y + btnOk.Rect.Height + 20)
                    {
                        // On success the handler attaches gem _data to CurrentGear, removes one
                        // copy of it from the player's gems, takes AttachCost gold, saves,
                        // rebuilds the gear content and the player's stats, and then swaps this
                        // dialog for a new Gear dialog built from that content.
                        if (Game.storage.PlayerGold >= AttachCost)
                        {
                            int gem = _data;  //gem id is the 'data' const for this dialog...
                            Game.storage.AddGemToGear(CurrentGear.Id, gem);
                            Game.NextClickIn = Game.currentGameTime.TotalGameTime.Add(TimeSpan.FromMilliseconds(500));

                            //remove gem from player's list of gems... (only one instance)
                            List<int> PlayerGems = new List<int>();
                            // Only the first matching id is dropped, so duplicates survive:
                            // PlayerGems [3, 5, 3] with gem 3 becomes [5, 3]. If the id is absent
                            // the list is copied unchanged.
                            bool foundOne = false;
                            foreach (int i in Game.storage.PlayerGems)
                            {
                                if (i == gem && !foundOne)
                                    foundOne = true;
                                else
                                    PlayerGems.Add(i);
                            }
                            Game.storage.PlayerGems = PlayerGems;
                            
                            Game.storage.PlayerGold -= AttachCost;
                            Game.storage.SaveChanges();
                            // The content is rebuilt after AddGemToGear, so the new Gear dialog
                            // opened below shows the gem that was just attached.
                            _content = Game.mainScreen.homeScreen.CreateGearDialogContent(CurrentGear.Id);
                            Game.mainScreen.homeScreen.UpdatePlayerStats();
                            Game.mainScreen.Player.CalcMaxHealth();

                            //send gem purchase to azure mobile
                            if (Game.internetConnectionAvailable)
                            {
                                MobileService.Insert<Action>(new Action() {
                                    playerid = Game.storage.PlayerName,
                                    action = MobileService.PlayerAction.EmpowerArmor,
                                    data1 = CurrentGear.Id,
                                    data2 = gem
                                });
                            }
                            //sound
                            Game.soundEngine.AddToPlaylist("Sounds\\coins", Game.currentGameTime.TotalGameTime, 
                                Game.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 1)), false, 1f);
                            Game.DestroyDialog(false);  //removes the very last gem buy dialog
                            Game.SetUpDialog(DialogType.Gear, DialogSize.Medium, _content, CurrentGear.Id, false); //removes one gear dialog, sets up a new one
                        }
                    }
                    break;
                case DialogType.BuyConsumeable:
                    if (x > btnBuy.Rect.X && x < btnBuy.Rect.X + btnBuy.Rect.Width &&
                        y > btnBuy.Rect.Y - 20 && y < btnBuy.Rect.Y + btnBuy.Rect.Height + 20)
                    {
                        // Single throws unless exactly one store item has id _data. The dialog is
                        // removed before the price check, so on a shortfall the crystal-buy dialog
                        // takes its place; otherwise the price comes out of PlayerCurrency, is
                        // saved, and the product is granted by its NameCode.
                        CurrencyStoreItem buyItem = CurrencyStoreData.GetAllItems().Single(p => p.Id == _data);
                        Game.DestroyDialog(false);
                        if (buyItem.CurrencyPrice > Game.storage.PlayerCurrency)
                        {
                            Game.SetUpCrystalBuyDialog();
                        }
                        else
                        {
                            Game.storage.PlayerCurrency -= buyItem.CurrencyPrice;
                            Game.storage.SaveChanges();
                            Game.GrantProduct(buyItem.NameCode);    //returns string (ignored)
                        }
                    }
                    break;
                case DialogType.PurchaseGranted:
                    if (btnOk.Visible &&
                        x > btnOk.Rect.X && x < btnOk.Rect.X + btnOk.Rect.Width &&
                        y > btnOk.Rect.Y - 20 && y < btnOk.Rect.Y + btnOk.Rect.Height + 20)
                    {
                        Game.DestroyDialog(false);
                    }
                    break;
                case DialogType.Reward:
                    if (_type == DialogType.Reward && btnOk.Visible &&
                        x > btnOk.Rect.X && x < btnOk.Rect.X + btnOk.Rect.Width &&
                        y > btnOk.Rect.Y - 20 && y < btnOk.Rect.Y + btnOk.Rect.Height + 20)
                    {
                        Game.DestroyDialog(false);
                    }
                    break;
                case DialogType.GetCrystals:
                    // Four purchase rows share one column from X+280 to X+421, each 35 pixels high
                    // and 90 apart. With the frame at Y 120 the rows start at y 315, 405, 495 and
                    // 585, and a click must fall strictly inside a row.
                    if (x > _rectangle.X + 280 && x < (_rectangle.X + 280)+141)
                    {
                        //1 crystal package
                        if (y > _rectangle.Y + 195 && y < _rectangle.Y + 195 + 35)
                        {
                            // Each row removes the dialog, starts a purchase of its product code
                            // through Game.BuyConsumable and moves NextClickIn two seconds past
                            // the current game time.
                            Game.DestroyDialog(false);
                            Game.BuyConsumable("Crystal1");
                            Game.NextClickIn = Game.currentGameTime.TotalGameTime.Add(TimeSpan.FromSeconds(2));
                        }
                        //3 crystal package
                        if (y > _rectangle.Y + 285 && y < _rectangle.Y + 285 + 35)
                        {
                            Game.DestroyDialog(false);
                            Game.BuyConsumable("Crystal2");
                            Game.NextClickIn = Game.currentGameTime.TotalGameTime.Add(TimeSpan.FromSeconds(2));
                        }
                        //12 crystal package
                        if (y > _rectangle.Y + 375 && y < _rectangle.Y + 375 + 35)
                        {
                            Game.DestroyDialog(false);
                            Game.BuyConsumable("Crystal3");
                            Game.NextClickIn = Game.currentGameTime.TotalGameTime.Add(TimeSpan.FromSeconds(2));
                        }
                        //fourth crystal package
                        if (y > _rectangle.Y + 465 && y < _rectangle.Y + 465 + 35)
                        {
                            Game.DestroyDialog(false);
                            Game.BuyConsumable("Crystal4");
                            Game.NextClickIn = Game.currentGameTime.TotalGameTime.Add(TimeSpan.FromSeconds(2));
                        }
                    }
                    break;
                case DialogType.RebirthLevel:
                case DialogType.RebirthBattle:
                    // Rebirth and Getmore share this rectangle, so one test serves both: with
                    // PlayerCurrency above zero it performs the rebirth, otherwise it opens the
                    // crystal-buy dialog and leaves this one open beneath it.
                    if (x > btnRebirth.Rect.X && x < btnRebirth.Rect.X + btnRebirth.Rect.Width &&
                        y > btnRebirth.Rect.Y - 20 && y < btnRebirth.Rect.Y + btnRebirth.Rect.Height + 20)
                    {
                        if (Game.storage.PlayerCurrency > 0)
                        {
                            Game.storage.PlayerCurrency -= 1;
                            //rebirth...
                            Game.player.Hero.Health = Game.player.GetMaxHealth();
                            Game.storage.LastEnergy = DateTime.Now;
                            Game.storage.PlayerHealth = Game.player.Hero.Health;
                            Game.storage.SaveChanges();
                            // During a battle the battlefield switches back to running and the
                            // hero back to waiting for input before the dialog is removed.
                            if (_type == DialogType.RebirthBattle)
                            {
                                Game.battleField.StateMachine.State = Brarovan.StateMachines.BattleFieldState.BattleRunning;
                                Game.battleField.player.Hero.StateMachine.State = Brarovan.StateMachines.HeroStateMachine.HeroState.WaitingForInput;
                            }
                            Game.DestroyDialog(false);
                        }
                        else
                        {
                            Game.SetUpCrystalBuyDialog();
                        }
                    }
                    break;
                case DialogType.Chest:
                    if (_type == DialogType.Chest && btnOk.Visible &&
                        x > btnOk.Rect.X && x < btnOk.Rect.X + btnOk.Rect.Width &&
                        y > btnOk.Rect.Y - 20 && y < btnOk.Rect.Y + btnOk.Rect.Height + 20)
                    {
                        // Single needs exactly one chest with id _data. Its gold is always added,
                        // its item only when ItemId is above zero, and the chest id is recorded in
                        // FoundChests before the save.
                        Chest ch = ChestData.AllChests().Single(p => p.Id == _data);
                        Game.storage.PlayerGold += ch.Gold;
                        if (ch.ItemId > 0)
                        {
                            Game.storage.Inventory.Add(ch.ItemId);
                        }
                        Game.storage.FoundChests.Add(ch.Id);
                        Game.storage.SaveChanges();
                        //sound
                        Game.soundEngine.AddToPlaylist("Sounds\\coins", Game.currentGameTime.TotalGameTime,
                            Game.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 1)), false, 1f);
                        if (Game.internetConnectionAvailable)
                        {
                            MobileService.Insert<Action>(new Action()
                            {
                                playerid = Game.storage.PlayerName,
                                action = MobileService.PlayerAction.OpenChest,
                                data1 = _data,
                                data2 = 0
                            });
                        }
                        Game.DestroyDialog(false);
                    }
                    break;
                case DialogType.ExitLevel:
                    if (btnOk.Visible &&
                        x > btnOk.Rect.X && x < btnOk.Rect.X + btnOk.Rect.Width &&
                        y > btnOk.Rect.Y - 20 && y < btnOk.Rect.Y + btnOk.Rect.Height + 20)
                    {
                        // The menu sound is queued after StopAll so it is not silenced with the
                        // rest; the action is logged, then Game.ExitLevel runs before the dialog
                        // is removed.
                        this.Game.soundEngine.StopAll(true);
                        this.Game.soundEngine.AddToPlaylist("Sounds\\menu3", this.Game.currentGameTime.TotalGameTime,
                            this.Game.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 1)), false, 1f);
                        if (Game.internetConnectionAvailable)
                        {
                            MobileService.Insert<Action>(new Action()
                            {
                                playerid = Game.storage.PlayerName,
                                action = MobileService.PlayerAction.LeaveLevel,
                                data1 = _data,
                                data2 = 0
                            });
                        }
                        Game.ExitLevel();
                        Game.DestroyDialog(false);
                    }
                    break;
                case DialogType.EquipNow:
                    // Equipping first frees the slot for gear _data through GearService, then
                    // moves the id from Inventory to Gear, saves, and refreshes the player and the
                    // home screen; the Inventory type repeats the same steps.
                    if (x > btnEquip.Rect.X && x < btnEquip.Rect.X + btnEquip.Rect.Width &&
                        y > btnEquip.Rect.Y - 20 && y < btnEquip.Rect.Y + btnEquip.Rect.Height + 20)
                    {
                        //equip...
                        GearService.RemoveGearFromSlot(_data, Game.storage);
                        Game.storage.Gear.Add(_data);
                        Game.storage.Inventory.Remove(_data);
                        Game.storage.SaveChanges();
                        Game.player.RefreshState();
                        Game.mainScreen.UpdateHomeScreen();
                        Game.DestroyDialog(false);
                    }
                    break;
                case DialogType.Inventory:
                    if (x > btnEquip.Rect.X && x < btnEquip.Rect.X + btnEquip.Rect.Width &&
                        y > btnEquip.Rect.Y - 20 && y < btnEquip.Rect.Y + btnEquip.Rect.Height + 20)
                    {
                        //equip...
                        GearService.RemoveGearFromSlot(_data, Game.storage);
                        Game.storage.Gear.Add(_data);
                        Game.storage.Inventory.Remove(_data);
                        Game.storage.SaveChanges();
                        Game.player.RefreshState();
                        Game.mainScreen.UpdateHomeScreen();
                        Game.DestroyDialog(false);
                    }
                    // Sell area relative to the frame, 65 by 55 at X+195, Y+400, tested with
                    // strict bounds and no vertical margin.
                    Rectangle sellRect = new Rectangle(_rectangle.X + 195, _rectangle.Y + 400, 65, 55);
                    if (x > sellRect.X && x < sellRect.X + sellRect.Width &&
                        y > sellRect.Y && y < sellRect.Y + sellRect.Height)
                    {
                        Gear.Gear g = Gear.GearData.getGear(_data);
                        // Selling pays a third of the price, rounded down by integer division: a
                        // price of 100 gives 33 gold, and a price below 3 gives none.
                        int value = g.Price / 3;
                        Game.storage.PlayerGold += value;
                        Game.storage.Inventory.Remove(g.Id);
                        Game.storage.SaveChanges();
                        Game.mainScreen.UpdateHomeScreen();
                        //sound
                        Game.soundEngine.AddToPlaylist("Sounds\\coins", Game.currentGameTime.TotalGameTime,
                            Game.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 1)), false, 1f);
                        Game.DestroyDialog(false);
                    }
                    break;
                case DialogType.GearPrize:
                    // GearPrize, Gem and LevelUp close through btnClose in the right slot, with
                    // the usual 20-pixel vertical margin.
                    if (x > btnClose.Rect.X && x < btnClose.Rect.X + btnClose.Rect.Width &&
                        y > btnClose.Rect.Y - 20 && y < btnClose.Rect.Y + btnClose.Rect.Height + 20)
                    {
                        Game.DestroyDialog(false);
                    }
                    break;
                case DialogType.Gear:
                    #region btnClose
                    if (x > btnClose.Rect.X && x < btnClose.Rect.X + btnClose.Rect.Width &&
                        y > btnClose.Rect.Y - 20 && y < btnClose.Rect.Y + btnClose.Rect.Height + 20)
                    {
                        Game.DestroyDialog(false);
                    }
                    #endregion
                    // TakeOff frees the gear's slot through GearService, saves, and refreshes the
                    // player and the home screen before the dialog is removed.
                    if (x > btnTakeOff.Rect.X && x < btnTakeOff.Rect.X + btnTakeOff.Rect.Width &&
                        y > btnTakeOff.Rect.Y && y < btnTakeOff.Rect.Y + btnTakeOff.Rect.Height)
                    {
                        GearService.RemoveGearFromSlot(_data, Game.storage);
                        Game.storage.SaveChanges();
                        Game.player.RefreshState();
                        Game.mainScreen.UpdateHomeScreen();
                        Game.DestroyDialog(false);
                    }
                    break;
                case DialogType.LevelUp:
                    #region btnClose
                    if (x > btnClose.Rect.X && x < btnClose.Rect.X + btnClose.Rect.Width &&
                        y > btnClose.Rect.Y - 20 && y < btnClose.Rect.Y + btnClose.Rect.Height + 20)
                    {
                        Game.DestroyDialog(false);
                        // Closing a level-up sends SkillsAvailable from the game to itself through
                        // the state machine and then sets the new-skill and new-gear flags on the
                        // main screen.
                        Game.StateMachine.SendMessage(Game.GameID, Game.GameID, Message.MessageName.SkillsAvailable, Game.currentGameTime.TotalGameTime, 0, false);
                        //to turn on flashing controls in dialog 
                        Game.mainScreen.drawNewSkill = true;
                        Game.mainScreen.drawNewGear = true;
                    }
                    #endregion
                    break;
                case DialogType.Gem:
                    #region btnClose
                    if (x > btnClose.Rect.X && x < btnClose.Rect.X + btnClose.Rect.Width &&
                        y > btnClose.Rect.Y - 20 && y < btnClose.Rect.Y + btnClose.Rect.Height + 20)
                    {
                        Game.DestroyDialog(false);
                    }
                    #endregion
                    break;
                case DialogType.BossFound:
                    #region btnBattle
                    if (x > btnBattle.Rect.X && x < btnBattle.Rect.X + btnBattle.Rect.Width &&
                        y > btnBattle.Rect.Y - 20 && y < btnBattle.Rect.Y + btnBattle.Rect.Height + 20)
                    {
                        // Removes the dialog, switches to the main screen with its background
                        // sound off, selects tab 2 and passes _data to battleTier.Update with 0 as
                        // the second argument.
                        Game.DestroyDialog(false);

                        Game.StateMachine.State = Brarovan.StateMachines.GameState.MainScreen;
                        Game.mainScreen.backgroundSoundOn = false;

                        Game.mainScreen.SelectedTab = 2;
                        Game.mainScreen.battleTier.Update(_data, 0);
                    }
                    #endregion
                    break;
                case DialogType.BattlePreview:
                    if (x > btnStart.Rect.X && x < btnStart.Rect.X + btnStart.Rect.Width &&
                        y > btnStart.Rect.Y - 20 && y < btnStart.Rect.Y + btnStart.Rect.Height + 20)
                    {
                        // A battle costs 5 BattleEnergy; with less nothing happens and the dialog
                        // stays open. Example: 7 energy starts the battle and leaves 2. The battle
                        // is set up with _data and the content's BossTier before the dialog is
                        // removed, and LastBattleEnergy gets the local time.
                        if (Game.storage.BattleEnergy >= 5)
                        {
                            Game.SetUpBattle(_data, _content.BossTier);
                            Game.DestroyDialog(false);
                            Game.storage.BattleEnergy -= 5;
                            Game.storage.LastBattleEnergy = DateTime.Now;
                            Game.storage.SaveChanges();
                        }
                    }
                    break;
                case DialogType.BeginLevel:
                    if (x > btnStart.Rect.X && x < btnStart.Rect.X + btnStart.Rect.Width &&
                        y > btnStart.Rect.Y - 20 && y < btnStart.Rect.Y + btnStart.Rect.Height + 20)
                    {
                        // The level named by _data is initialised before the dialog is removed.
                        Game.InitLevel(_data);
                        Game.DestroyDialog(false);
                    }
                    break;
                case DialogType.SkillNew:
                    if (btnLearn.Visible && 
                        x > btnLearn.Rect.X && x < btnLearn.Rect.X + btnLearn.Rect.Width &&
                        y > btnLearn.Rect.Y - 20 && y < btnLearn.Rect.Y + btnLearn.Rect.Height + 20)
                    {
                        Skill skill = SkillFactory.GetSkill(_data, 0);
                        // When the skill needs another one (RequiresInt above zero) whose stored
                        // level is 0, the click returns at once, leaving the dialog open and
                        // nothing logged.
                        if (skill.RequiresInt > 0 && Game.storage.SkillLevels[skill.RequiresInt] == 0) return;
                        if (Game.storage.PlayerSkillPoints > 0)
                        {
                            // The level is set to 1 whenever a point is available, but the point
                            // is spent, the list sorted, the state saved and the hero rebuilt only
                            // when the skill is new to PlayerSkills.
                            Game.storage.SkillLevels[skill.intID] = 1;
                            if (!Game.storage.PlayerSkills.Contains(skill.intID))
                            {
                                Game.storage.PlayerSkills.Add(skill.intID);
                                Game.storage.PlayerSkills.Sort();
                                Game.storage.PlayerSkillPoints -= 1;
                                Game.storage.SaveChanges();
                                Game.player.RefreshState();
                                Game.mainScreen.homeScreen.UpdatePlayerStats();
                                Game.player.Hero.Initialize(SkillFactory.GetPlayerSkills(Game.storage));
                                Game.mainScreen.homeScreen.talentScreen.UpdateSkillAnimations();
                            }
                        }
                        // The LearnSkill action is logged and the dialog removed whenever the
                        // click passes the prerequisite test, even when no point was spent.
                        if (Game.internetConnectionAvailable)
                        {
                            MobileService.Insert<Action>(new Action()
                            {
                                playerid = Game.storage.PlayerName,
                                action = MobileService.PlayerAction.LearnSkill,
                                data1 = _data,
                                data2 = 0
                            });
                        }
                        Game.DestroyDialog(false);
                    }
                    break;
                case DialogType.SkillUpgrade:
                    if (btnUpgrade.Visible &&
                        x > btnUpgrade.Rect.X && x < btnUpgrade.Rect.X + btnUpgrade.Rect.Width &&
                        y > btnUpgrade.Rect.Y - 20 && y < btnUpgrade.Rect.Y + btnUpgrade.Rect.Height + 20)
                    {
                        // Upgrading takes two steps: this dialog is replaced by a
                        // SkillUpgradeConfirm dialog for the same skill, and only that dialog's
                        // click spends currency.
                        Game.DestroyDialog(false);
                        Game.ShowUpgradeConfirm(_data);
                    }
                    break;
                case DialogType.SkillUpgradeConfirm:
                    if (btnUpgrade.Visible &&
                        x > btnUpgrade.Rect.X && x < btnUpgrade.Rect.X + btnUpgrade.Rect.Width &&
                        y > btnUpgrade.Rect.Y - 20 && y < btnUpgrade.Rect.Y + btnUpgrade.Rect.Height + 20)
                    {
                        // Each confirmed upgrade costs one PlayerCurrency and raises the stored
                        // level by one, and the log entry carries the new level; with no currency
                        // the click does nothing and the dialog stays open.
                        if (Game.storage.PlayerCurrency > 0)
                        {
                            Skill skillUpgrade = SkillFactory.GetSkill(_data, 0);
                            Game.storage.SkillLevels[skillUpgrade.intID]++;
                            Game.storage.PlayerCurrency -= 1;
                            Game.storage.SaveChanges();
                            Game.mainScreen.homeScreen.talentScreen.UpdateSkillAnimations();
                            Game.player.RefreshState();
                            Game.mainScreen.homeScreen.UpdatePlayerStats();
                            if (Game.internetConnectionAvailable)
                            {
                                MobileService.Insert<Action>(new Action()
                                {
                                    playerid = Game.storage.PlayerName,
                                    action = MobileService.PlayerAction.UpgradeSkill,
                                    data1 = _data,
                                    data2 = Game.storage.SkillLevels[skillUpgrade.intID]
                                });
                            }
                            Game.DestroyDialog(false);
                        }
                    }
                    break;
                case DialogType.BuyItem:
                    if (x > btnBuy.Rect.X && x < btnBuy.Rect.X + btnBuy.Rect.Width &&
                        y > btnBuy.Rect.Y - 20 && y < btnBuy.Rect.Y + btnBuy.Rect.Height + 20)
                    {
                        // Single needs exactly one available gear with id _data. A copy already
                        // equipped or already in the inventory stops the purchase with a message
                        // naming the item.
                        var gear = GearService.GetAvailableGear();
                        //check player doesn't already have this gear
                        var gearItem = gear.Single(p => p.Id == _data);
                        bool hasGear = Game.mainScreen.Player.PlayerGear.Any(p => p.Id == _data) ||
                            Game.mainScreen.Player.Inventory.Any(p => p.Id == _data);

                        if (hasGear)
                        {
                            Game.SetUpMessageDialog("You can only carry one " + gearItem.Name, null);
                        }
                        else
                        {
                            // A positive gold Price selects the gold path; a Price of zero or less
                            // means the item is paid from PlayerCurrency using PriceCrystal
                            // instead.
                            if (gearItem.Price > 0)
                            {
                                if (Game.storage.PlayerGold >= gearItem.Price)
                                {
                                    // Gold is taken, the id added to Inventory and both saved
                                    // before the inventory view and the sound update.
                                    Game.storage.PlayerGold = Game.storage.PlayerGold - gearItem.Price;
                                    Game.storage.Inventory.Add(gearItem.Id);
                                    Game.storage.SaveChanges();
                                    Game.mainScreen.homeScreen.UpdateInventory();
                                    Game.soundEngine.AddToPlaylist("Sounds\\coins", Game.currentGameTime.TotalGameTime,
                                        Game.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 1)), false, 1f);
                                    if (Game.internetConnectionAvailable)
                                    {
                                        MobileService.Insert<Action>(new Action()
                                        {
                                            playerid = Game.storage.PlayerName,
                                            action = MobileService.PlayerAction.BuyItem,
                                            data1 = _data,
                                            data2 = 0
                                        });
                                    }
                                    Game.DestroyDialog(false);
                                    // Only the gold path offers to equip the new item right away,
                                    // after this dialog has been removed.
                                    Game.ShowEquipNow(gearItem);
                                }
                                else
                                {
                                    Game.SetUpMessageDialog("Buy more coins with crystal", "GUI2\\needcoins");
                                }
                            }
                            else
                            {
                                // The PlayerCurrency path makes the same changes as the gold path
                                // but ends by removing the dialog without an equip prompt.
                                if (Game.storage.PlayerCurrency >= gearItem.PriceCrystal)
                                {
                                    Game.storage.PlayerCurrency = Game.storage.PlayerCurrency - gearItem.PriceCrystal;
                                    Game.storage.Inventory.Add(gearItem.Id);
                                    Game.storage.SaveChanges();
                                    Game.mainScreen.homeScreen.UpdateInventory();
                                    Game.soundEngine.AddToPlaylist("Sounds\\coins", Game.currentGameTime.TotalGameTime,
                                        Game.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 1)), false, 1f);
                                    if (Game.internetConnectionAvailable)
                                    {
                                        MobileService.Insert<Action>(new Action()
                                        {
                                            playerid = Game.storage.PlayerName,
                                            action = MobileService.PlayerAction.BuyItem,
                                            data1 = _data,
                                            data2 = 0
                                        });
                                    }
                                    Game.DestroyDialog(false);
                                }
                            }
                        }
                    }
                    break;
            }
        }
    }
}
