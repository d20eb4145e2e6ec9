/*
 * Base for sub-screens shown inside the main screen. A sub-screen starts hidden, and its draw,
 * swipe, update and pointer hooks do nothing, so subclasses override only the ones they need.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using Brarovan.Player;
using Brarovan.Message;
using Brarovan.GameObjects;


namespace Brarovan.Screens
{
    public class PartialScreen
    {
        public bool Visible { get; set; }
        public SpriteFont font;
        public PartialScreen()
        {
            this.Visible = false;
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {

        }
        public virtual void Swipe(bool right)
        {

        }

        public virtual void Update(SpriteFont f, Player.Player player, GearPopUp popup, MainScreen main )
        {

        }

        public virtual void UpdateMouse(int x, int y)
        {

        }
    }
}
