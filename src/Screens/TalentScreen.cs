/*
 * Runs the skill tree window. Update builds the skill buttons, dialog buttons and textures from a
 * MainScreen, and it must run before Draw or UpdateMouse, because both read the fields it fills.
 * Draw paints the window, an animation on each skill whose prerequisite is owned but which is not
 * owned itself, the icon and level badge of each owned skill, and arrow textures that appear once
 * particular skills are owned. UpdateMouse opens a skill dialog for the button under the cursor.
 * UpdateSkillAnimations rebuilds the animated set from the owned skills.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Brarovan.GameObjects;
using Brarovan.Skills;
using Brarovan.Screens.Buttons;
using Brarovan.Inventory;

namespace Brarovan.Screens
{
	public class TalentScreen : PartialScreen
	{
		private int activeSkill = -1;
		private List<Skill> skills;
		private List<SubTabButton> buttons;
		private List<SubTabButton> popUpButtons;
		private SubTabButton resetButton;
		private MainScreen mainScreen;
		private bool showPopUp;
		private List<int> skillLevels;
		private DialogButton btnClose;
		private Texture2D skillswindow;
		
		/// <summary>
		/// Subtracted from the window and arrow X coordinates; with 337 the window's left edge
		/// lands at 790 - 337 = 453.
		/// </summary>
		private int fixX = 337;
		
		public void Update(SpriteFont f, MainScreen main)
		{
			font = f;
			skills = new List<Skill>();
			arrow1 = TextureEngine.GetTexture("Skills\\skillarrow1");
			arrow2 = TextureEngine.GetTexture("Skills\\skillarrow2");
			arrow3 = TextureEngine.GetTexture("Skills\\skillarrow3");
			skills.Add(SkillFactory.GetSkill(1,1));
			skills.Add(SkillFactory.GetSkill(8,1));
			skills.Add(SkillFactory.GetSkill(2,1));
			skills.Add(SkillFactory.GetSkill(4,1));
			skills.Add(SkillFactory.GetSkill(5,1));
			skills.Add(SkillFactory.GetSkill(3,1));
			skills.Add(SkillFactory.GetSkill(6,1));
			skills.Add(SkillFactory.GetSkill(7,1));
			skills.Add(SkillFactory.GetSkill(9,1));
			skills.Add(SkillFactory.GetSkill(10,1));
			skills.Add(SkillFactory.GetSkill(11,1));
			skills.Add(SkillFactory.GetSkill(13,1));
			// mainScreen must be set before UpdateSkillAnimations, which returns without building
			// availableAnims while it is null.
			mainScreen = main;			
			UpdateSkillAnimations();
			buttons = new List<SubTabButton>();
			foreach(var skill in skills)
			{
				// Each button's Index is the skill's intID, which UpdateMouse uses to index
				// SkillLevels and fetch dialog content.
				buttons.Add(new SubTabButton(skill.ScreenPosition, skill.Name, f, skill.intID));
			}
			popUpButtons = new List<SubTabButton>();
			popUpButtons.Add(new SubTabButton(new Rectangle(605, 410, 64, 36), "", f, 0));
			popUpButtons.Add(new SubTabButton(new Rectangle(680, 410, 64, 36), "", f, 1));
			resetButton = new SubTabButton(new Rectangle(30,700,114,49), "RESET SKILLS", f, 0);
			
			btnClose = new DialogButton(DialogButtonType.Close);
			btnClose.Rect = new Rectangle(970,633,202,34);
			
			skillLevels = main.CurrentGame.storage.SkillLevels;
			skillswindow = TextureEngine.GetTexture("Skills\\skills");
		}
		
		
		public override void Draw(SpriteBatch spriteBatch)
		{
			spriteBatch.Draw(skillswindow, new Rectangle(790-fixX,100,460,650), Color.White);
			
			// Animations are stepped only here, so they advance only while Draw runs and skill
			// points remain; those at X 40 or less are skipped.
			if (mainScreen.CurrentGame.storage.PlayerSkillPoints > 0)
			{			
				foreach (var anim in availableAnims)
				{
					if (anim.Position.X > 40)
					{
						anim.Update(mainScreen.CurrentGame.currentGameTime);
						anim.Draw(spriteBatch, false);
					}
				}
			}
			foreach (var ID in mainScreen.CurrentGame.storage.PlayerSkills)
			{
				
				if (ID > 0)
				{
					var sk = SkillData.Get(ID,1);
					
					spriteBatch.Draw(TextureEngine.GetTexture("Skills\\skillc" + sk.intID.ToString()), sk.ScreenPosition, Color.White);
					// SkillLevels is indexed by skill id: a skill at level 2 gets the
					// Skills\\point2 badge, 60 px right and down from its icon's corner.
					var level = mainScreen.CurrentGame.storage.SkillLevels[sk.intID];
					spriteBatch.Draw(TextureEngine.GetTexture("Skills\\point" + level.ToString()), new Rectangle(sk.ScreenPosition.X + 60, sk.ScreenPosition.Y + 60, 23, 22), Color.White);
				
				}
			}
			
			// Each arrow set is drawn once its source skill is owned; with fixX 337, 1010 - fixX
			// puts the arrow column at X 673.
			if (mainScreen.CurrentGame.storage.PlayerSkills.Contains(1))
			{
				spriteBatch.Draw(arrow1, new Rectangle(1010-fixX,230,16,40), Color.White);
			}
			if (mainScreen.CurrentGame.storage.PlayerSkills.Contains(8))
			{
				spriteBatch.Draw(arrow1, new Rectangle(1010-fixX,340,16,40), Color.White);
				spriteBatch.Draw(arrow2, new Rectangle(920-fixX,295,64,16), Color.White);
				spriteBatch.Draw(arrow3, new Rectangle(1054-fixX,295,64,16), Color.White);
			}
			if (mainScreen.CurrentGame.storage.PlayerSkills.Contains(5))
			{
				spriteBatch.Draw(arrow1, new Rectangle(1010-fixX,452,16,40), Color.White);
				spriteBatch.Draw(arrow3, new Rectangle(1054-fixX,407,64,16), Color.White);
			}
			if (mainScreen.CurrentGame.storage.PlayerSkills.Contains(3))
			{
				spriteBatch.Draw(arrow1, new Rectangle(1010-fixX,564,16,40), Color.White);
				spriteBatch.Draw(arrow2, new Rectangle(920-fixX,520,64,16), Color.White);
				spriteBatch.Draw(arrow3, new Rectangle(1054-fixX,520,64,16), Color.White);
			}
			if (mainScreen.CurrentGame.storage.PlayerSkills.Contains(2))
			{
				spriteBatch.Draw(arrow1, new Rectangle(876-fixX,340,16,40), Color.White);
			}
			
			
			if (mainScreen.CurrentGame.storage.PlayerSkills.Contains(7))
			{
				spriteBatch.Draw(arrow1, new Rectangle(1145-fixX,564,16,40), Color.White);
			}
			
		}
		
		public override void UpdateMouse(int x, int y)
		{		
			foreach(var button in buttons)
			{
				if (x >= button.Position.X && x <= button.Position.X + button.Position.Width &&
				    y >= button.Position.Y && y <= button.Position.Y + button.Position.Height)
				{
					// The hit test includes the right and bottom edges, and the loop does not stop
					// at the first hit.
					var dialog = SkillFactory.GetSkillWindowContent(button.Index);					
					
					var level = mainScreen.CurrentGame.storage.SkillLevels[button.Index];
					var type = DialogType.SkillNew;
					var size = DialogSize.Small;
					// Level 0 gets the small new-skill dialog; any higher level gets the medium
					// upgrade dialog.
					if (level > 0)
					{
						type = DialogType.SkillUpgrade;
						size = DialogSize.Medium;
					}
						
					mainScreen.CurrentGame.SetUpDialog(type, size, dialog, button.Index,false);
				}
			}
		}		
		
		public List<Animation> availableAnims;
		private Texture2D arrow1;
		private Texture2D arrow2;
		private Texture2D arrow3;
		
		public void UpdateSkillAnimations()
		{
			if (mainScreen == null)
			{
				return;
			}
			availableAnims = new List<Animation>();
			for (int i = 1; i < 14; i++)
			{
				// Skill 1 is animated while it is unowned. Once it is owned, it falls to the else
				// branch, which fails because skill 1 is owned, so it gets no animation.
				if (i == 1 && !mainScreen.CurrentGame.storage.PlayerSkills.Contains(1))
				{
					var sk = SkillData.Get(1,1);
					var anim = new Animation(0, 0);
					anim.Initialize(TextureEngine.GetTexture("Skills\\skillanim"), 
					                new Vector2(sk.ScreenPosition.X+35, sk.ScreenPosition.Y+35), 
					                90, 90, 50, Color.White, 1f, true);
					availableAnims.Add(anim);
				}
				else
				{
					var sk = SkillData.Get(i,1);
					// A skill is marked when its RequiresInt skill is owned and it is not; Draw
					// shows this set as of the last call.
					if (mainScreen.CurrentGame.storage.PlayerSkills.Contains(sk.RequiresInt) && 
					    !mainScreen.CurrentGame.storage.PlayerSkills.Contains(i))
					{
						var anim = new Animation(0, 0);
						anim.Initialize(TextureEngine.GetTexture("Skills\\skillanim"), 
						                new Vector2(sk.ScreenPosition.X+35, sk.ScreenPosition.Y+35), 
						                90, 90, 50, Color.White, 1f, true);
						availableAnims.Add(anim);
					}
				}
			}
		}
	}
}
