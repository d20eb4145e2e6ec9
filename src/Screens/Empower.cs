/*
 * Builds a panel that lists the player's gems so one can be attached to a given gear item. The
 * constructor counts the player's gem Ids into gembag and keeps one Gem per distinct Id in
 * AvailableGems, ordered by descending Id. Only the first four gems get a button and a drawn row,
 * and the button at index n lines up with row n. Clicking a gem passes the gear and that gem's Id
 * to the game's attach-purchase dialog and hides the panel. Clicking Cancel only hides it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Brarovan.Screens.Buttons;
using Brarovan.Gear;
using Brarovan.GameObjects;

namespace Brarovan.Screens
{
	public class Empower
	{
		public bool Visible;
		DialogButton btnCancel;

		public List<Gem> AvailableGems;
		public List<ButtonBase> GemButtons;
        private Dictionary<int, int> gembag = new Dictionary<int, int>();
        
        Gear.Gear CurrentGear;
		Dialog dialog;

		public Empower(int gearId, Dialog dia)
		{
		    _rectangle = new Rectangle(425, 120, 517, 600);
		    _texture = TextureEngine.GetTexture("GUI2\\dialogbig");

			Visible = true;

			dialog = dia;

			btnCancel = new DialogButton(DialogButtonType.Cancel);
			// The Cancel button sits 102 px right of the panel's left edge and 85 px above its
			// bottom, which places it at (527, 635).
			btnCancel.Rect = new Rectangle(_rectangle.X + 102, _rectangle.Y + _rectangle.Height - 85, 141, 34);
			btnCancel.Visible = true;

			CurrentGear = GearData.getGear(gearId);

			AvailableGems = new List<Gem>();

            //fill the inventory with all available gems
            var gemsList = dialog.Game.storage.PlayerGems;
			gemsList.Sort();
		    var newList = gemsList.OrderByDescending(i => i).ToList();

            // For example, owned gems [3, 5, 3] are sorted to [5, 3, 3]. That gives gembag {5:1,
            // 3:2} and AvailableGems [gem 5, gem 3], with each Id fetched only once.
            foreach (int i in newList)
            {
                if (gembag.Keys.Contains(i))
                {
                    gembag[i] = gembag[i]+1;
                }
                else
                {
                    gembag.Add(i, 1);
                    AvailableGems.Add(GemData.GetGem(i));
                }
            }

			GemButtons = new List<ButtonBase>();
            
            int ypos = 275;
            foreach (Gem gem in AvailableGems.Take(4))
            {
                // Buttons start at y 275 and the rows drawn in Draw start at 180, both stepping
                // 90; like the rows, only the first four gems get one.
                var buttonRect = new Rectangle(420, ypos, 200, 80);
                // The gem Id is stored as text in textureName. UpdateMouse parses it back with
                // Int32.Parse.
                GemButtons.Add(new ButtonBase(buttonRect) { textureName = gem.Id.ToString() });
                ypos += 90;
            }
		}

		public void Draw(SpriteBatch spriteBatch)
		{
			spriteBatch.Draw(_texture, _rectangle, Color.White);
			spriteBatch.Draw(TextureEngine.GetTexture("GUI2\\gems"), new Rectangle(_rectangle.X + 45, _rectangle.Y + 70, 430, 70), Color.White);
            
            int ypos = 180;
            int i = 0;
		    foreach (Gem gem in AvailableGems)
            {

                // Only the first four gems are drawn, as only they have buttons.
                if (i < 4)
                {
                    // The row shows the gem together with its owned count from gembag.
                    DialogContent content = GemData.CreateShortDialogContent(gem, gembag[gem.Id]);
                    content.Draw(spriteBatch, new Vector2(420, ypos));

                    ypos += 90;
                }
                i++;
            }
			btnCancel.Draw(spriteBatch);
		}

		public void UpdateMouse(int x, int y)
		{
		    foreach (ButtonBase button in GemButtons)
		    {
		        // These bounds are exclusive, so edge pixels do not count. Rows are 80 px tall
		        // with a 90 px step, so no two gem buttons share a point.
		        if (x > button.Position.X && x < button.Position.X + button.Position.Width && y > button.Position.Y && y < button.Position.Y + button.Position.Height)
		        {
			    	//Attach gem
			    	dialog.Game.SetUpPurchaseGemAttachDialog(CurrentGear, Int32.Parse(button.textureName));
		    		// The loop and the Cancel check still run after this, so the panel is only
		    		// hidden, never reopened, here.
		    		Visible = false;
		    	}
		    }

			//Cancel
			if (x > btnCancel.Rect.X && x < btnCancel.Rect.X + btnCancel.Rect.Width && y > btnCancel.Rect.Y && y < btnCancel.Rect.Y + btnCancel.Rect.Height)
			{
				Visible = false;
			}
		}
        private Rectangle _rectangle { get; set; }
        private DialogContent _content { get; set; }

        private Texture2D _texture { get; set; }
	}
}
