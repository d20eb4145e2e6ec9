/*
 * Button types used across screens. ButtonBase holds a rectangle, an optional texture name, a type
 * tag and a last-click time, and has virtual Draw and Clicked overloads. The base Clicked and
 * index-drawing overloads do nothing, and the base Draw draws textureName only when it is set.
 * Subclasses override the overload they need: GearButton draws its gear and can buy it,
 * LevelButton draws a texture with text, MainTabButton switches which PartialScreen is visible and
 * slides when selected, and SubTabButton draws a fixed button image with text offset by its
 * length. Callers do their own hit testing against Position.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Input;
namespace Brarovan.Screens.Buttons
{
    public class ButtonBase
    {
        public Texture2D Texture
        {
            get;
            set;
        }

        public Rectangle Position
        {
            get;
            set;
        }

        public string textureName
        {
            get;
            set;
        }

        public ButtonType Type
        {
            get;
            set;
        }

        public TimeSpan LastClick
        {
            get;
            set;
        }

        public ButtonBase(Rectangle position)
        {
            Position = position;
        }

        /// <summary>
        /// Returns -1 for buttons without an index; MainTabButton overrides it to return its Index.
        /// </summary>
        public virtual int getIndex()
        {
            return -1;
        }

        public virtual void Clicked()
        { 

        }

        public virtual void Clicked(GearPopUp popup)
        { 
        
        }

        public virtual void Clicked(List<PartialScreen> screen)
        {

        }

        /// <summary>
        /// Looks up the texture by name on every call and draws it at Position. The Texture
        /// property is not read here, and nothing is drawn when textureName is null or empty.
        /// </summary>
        public virtual void Draw(SpriteBatch spritebatch)
        {
            if( !String.IsNullOrEmpty(textureName))
            {
                Texture2D Texture = TextureEngine.GetTexture(textureName);
                spritebatch.Draw(Texture, Position, Color.White);
            }
         }

         /// <summary>
         /// The base version draws nothing; MainTabButton overrides it and treats the int as a
         /// horizontal shift.
         /// </summary>
         public virtual void Draw(SpriteBatch spritebatch, int index)
         {
             
         }
        
        
    }

    
    public class GearButton :ButtonBase
    {
        public Gear.Gear LinkedGear
        {
            get;
            set;
        }

        public GearButtonMode Mode
        {
            get;
            set;
        }

        public GearButton(Gear.Gear gear,GearButtonMode mode, Rectangle position)
            : base(position)
        {
            LinkedGear = gear;
            Mode = mode;
            Type = ButtonType.GearButton;


        }

        /// <summary>
        /// Succeeds when current gold is at least the price, equal included. For example, 100 gold
        /// and a price of 60 leave 40, which is saved under the PlayerGold key; then the item is
        /// added, a coin sound plays and mainScreen.currentGold is updated. With too little gold it
        /// changes nothing and returns false.
        /// </summary>
        public bool BuyItem(MainScreen mainScreen)
        {
            int currentGold = mainScreen.Player.CurrentGold;
            if (currentGold >= LinkedGear.Price)
            {
                currentGold -= LinkedGear.Price;
                StorageService.Save(currentGold, StorageKeys.PlayerGold);
                ItemService.AddItemToInventory(LinkedGear.Id);
                //play sound
                mainScreen.CurrentGame.soundEngine.AddToPlaylist("Sounds\\coins", mainScreen.currentGameTime.TotalGameTime, mainScreen.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 1)), false, 1.0f);
                mainScreen.currentGold = currentGold;
                return true;

            }
            return false;
           
        }


        public override void Clicked(GearPopUp popup)
        {
           
        }

        public override void Draw(SpriteBatch spritebatch)
        {
            // Draws the linked gear's texture and ignores textureName.
            Texture2D Texture = TextureEngine.GetTexture(LinkedGear.TextureName);
            spritebatch.Draw(Texture, Position, Color.White);
        }

    }

    /// <summary>
    /// Draw uses the Texture property, which this constructor leaves unset, so callers must assign
    /// it before drawing.
    /// </summary>
    public class LevelButton : ButtonBase
    {

        SpriteFont font;

        public LevelButton(Rectangle rect,string txt,TimeSpan lastClick)
            : base(rect)
        {
            Text = txt;
            font = TextureEngine.GetFont();
            LastClick = lastClick;
        }
        public override void Draw(SpriteBatch spritebatch)
        {
            spritebatch.Draw(Texture, Position, Color.White);
            spritebatch.DrawString(font, Text, new Vector2(Position.X+23, Position.Y+19), Color.White);
        }

        /// <summary>
        /// posFix shifts only the texture; the text is still drawn at the unshifted Position.
        /// </summary>
        public void Draw(SpriteBatch spritebatch, Vector2 posFix)
        {
            spritebatch.Draw(Texture, new Rectangle(Position.X+(int)posFix.X, Position.Y+(int)posFix.Y, Position.Width, Position.Height), Color.White);
            spritebatch.DrawString(font, Text, new Vector2(Position.X + 23, Position.Y + 19), Color.White);
        }

        public string Text
        {
            get;
            set;
        }

        public override void Clicked()
        {

        }
    }

    //big tab button
    public class MainTabButton : ButtonBase
    {
        Texture2D texture;
        string Text;
        SpriteFont font;
        /// <summary>
        /// Index 0 selects no screen, and Index n shows screens[n - 1].
        /// </summary>
        public int Index;
        public bool rightHand;

        public MainTabButton(Rectangle position, string txt, SpriteFont f, int i,bool righthand=true)
            : base(position)
        {
            Text = txt;
            font = f;
            Index = i;
            Type = ButtonType.MainTabButton;
            rightHand = righthand;

        }

        public override int getIndex()
        {
            return Index;
        }


        /// <summary>
        /// Hides every screen, then shows the one for this tab. For example, Index 2 shows
        /// screens[1], and Index 0 leaves all hidden. Index must not exceed screens.Count, or the
        /// list indexer throws.
        /// </summary>
        public override void Clicked(List<PartialScreen> screens)
        {
           
            for (int x = 0; x < screens.Count; x++)
            {

                screens[x].Visible = false;
            }

            if (Index > 0)
            {
                screens[Index-1].Visible = true;
            }
        }

        /// <summary>
        /// Left-hand tabs use the left texture, and their text moves 20 px right and 6 px up. moveX
        /// shifts both the texture and the text.
        /// </summary>
        public override void Draw(SpriteBatch spritebatch,int moveX=0)
        {
            if (rightHand)
            {
                texture = TextureEngine.GetTexture("GUI\\tabright");
            }
            else
            {
                texture = TextureEngine.GetTexture("GUI\\tableft");
            }
            int padding = 0;
            if (!rightHand)
            {
                padding = 20;
            }

            int yFix = 0;
            if(!rightHand)
            {
                yFix = -6;
            }
            
            spritebatch.Draw(texture, new Rectangle(Position.X + moveX, Position.Y, Position.Width, Position.Height), Color.White);
            spritebatch.DrawString(font, Text, new Vector2(Position.X + 16 + padding + moveX, Position.Y + 18 + yFix), Color.SaddleBrown);
            
        }

        /// <summary>
        /// The selected tab moves 20 px left when right-handed and 20 px right when left-handed;
        /// other tabs draw unshifted.
        /// </summary>
        public void DrawWithIndex(SpriteBatch spritebatch, int selectedIndex)
        {
            int moveX = 0;
            if (selectedIndex == Index)
            {
                if (rightHand)
                {
                    moveX = -20;
                }
                else
                {
                    moveX = 20;
                }
            }

            Draw(spritebatch, moveX);
        }

    }

    /// <summary>
    /// Neither constructor sets Type, so it keeps the ButtonType default value.
    /// </summary>
    public class SubTabButton : ButtonBase
    {
        PartialScreen myScreen;
        string Text;
        SpriteFont font;
        public int Index;
        Texture2D texture;

        public SubTabButton(Rectangle position,PartialScreen screen, string text, SpriteFont f, int i)
            : base(position)
        {
            myScreen = screen;
            Text = text;
            font = f;
            Index = i;


        }

        public SubTabButton(Rectangle position, string text, SpriteFont f, int i)
            : base(position)
        {
            Text = text;
            font = f;
            Index = i;


        }

        /// <summary>
        /// Text sits 16 px down on buttons taller than 40 px and 8 px down otherwise. The x offset
        /// depends on text length: 3 letters ("BUY") at +27, 4 ("SELL") at +26, 5 ("CLOSE") at +23,
        /// and any other length at +20.
        /// </summary>
        public override void Draw(SpriteBatch spritebatch)
        {
            texture = TextureEngine.GetTexture("GUI\\button64");
            spritebatch.Draw(texture, Position, Color.White);
            int yPos = Position.Y + 8;
            if (Position.Height > 40)
            {
                yPos = Position.Y + 16;
            }
            int xPos = Position.X+20;
            switch (Text.Length)
            { 
                    
                case 5:
                    xPos = Position.X + 23;
                    break;
                case 3:
                    xPos = Position.X + 27;
                    break;
                case 4:
                    xPos = Position.X + 26;
                    break;
            }
            spritebatch.DrawString(font, Text, new Vector2(xPos, yPos), Color.White);
            
        }
    }
}
