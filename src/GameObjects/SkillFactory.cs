/*
 * Builds skills and the skill info dialog from saved progress. The skill data itself comes from
 * SkillData.Get by id and level; this factory only adds per-use details such as sound names, and
 * it reads or seeds two stored lists, 'skillLevels' with one level per skill id and 'playerSkills'
 * with the ids the player owns. The Init methods must have saved those lists before the dialog or
 * player-skill methods run, because both index into them directly.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Brarovan.Skills;

namespace Brarovan.GameObjects
{
    public static class SkillFactory
    {
        public static DialogContent GetSkillWindowContent(int id)
        {
            DialogContent content = new DialogContent(TextureEngine.GetFont(4));
            // Levels are looked up by skill id, so id must be below the list's length, which
            // InitSkillLevelList sets to one per skill id.
            List<int> levels = StorageService.GetList(StorageKeys.SkillLevels);
            Skill skill = GetSkill(id, levels[id]);
            content.Graphics.Add(TextureEngine.GetTexture("Skills\\skillc" + skill.intID.ToString()));
            content.GraphicsPositions.Add(new Rectangle(110, 95, 70, 70));
            content.DialogTexts.Add(new DialogText(TextureEngine.GetFont(5), skill.Name.ToUpper(),
                new Vector2(200, 95), Color.White));
            // Current-effect text: levels 0 and 1 both show Description, 2 shows Description2, 3
            // shows Description3, and any level above 3 shows none.
            if (levels[id] < 2)
            {
                content.DialogTexts.Add(new DialogText(TextureEngine.GetFont(4), skill.Description,
                    new Vector2(110, 190), Color.White));
            }
            else if (levels[id] == 2)
            {
                content.DialogTexts.Add(new DialogText(TextureEngine.GetFont(4), skill.Description2,
                    new Vector2(110, 190), Color.White));
            }
            else if (levels[id] == 3)
            {
                content.DialogTexts.Add(new DialogText(TextureEngine.GetFont(4), skill.Description3,
                    new Vector2(110, 190), Color.White));
            }
            // Level 0 marks a skill the player has not learned yet, so no level number and no
            // next-level preview are shown.
            if (levels[id] == 0)
            {
                content.DialogTexts.Add(new DialogText(TextureEngine.GetFont(1), "CURRENTLY UNKNOWN",
                    new Vector2(202, 122), Color.White));
            }
            else
            {
                content.DialogTexts.Add(new DialogText(TextureEngine.GetFont(1), "LEVEL " + levels[id].ToString(),
                   new Vector2(202, 122), Color.White));
                // Below the top level of 3, the next level's text is previewed under the current
                // one; for example, level 1 shows Description2 at y 275.
                if (levels[id] < 3)
                {
                    content.DialogTexts.Add(new DialogText(TextureEngine.GetFont(1), "NEXT LEVEL",
                            new Vector2(102, 257), Color.White));
                }
                if (levels[id] == 1)
                {
                    content.DialogTexts.Add(new DialogText(TextureEngine.GetFont(4), skill.Description2,
                        new Vector2(110, 275), Color.White));
                }
                else if (levels[id] == 2)
                {
                    content.DialogTexts.Add(new DialogText(TextureEngine.GetFont(4), skill.Description3,
                        new Vector2(110, 275), Color.White));
                }
            }
            return content;
        }

        public static Skill GetSkill(int id, int level)
        {
            return SkillData.Get(id, level);
        }

        public static List<int> InitSkillLevelList()
        {
            List<int> skillLevels = new List<int>();
            // One zero for each skill id (0 to 13), so every skill starts unlearned.
            for (int i = 0; i < 14; i++)
                skillLevels.Add(0);
            StorageService.Save(skillLevels, StorageKeys.SkillLevels, false);
            return skillLevels;
        }
        public static List<int> InitPlayerSkills()
        {
            List<int> playerSkills = new List<int>();
            // A new player owns only skill id 0.
            playerSkills.Add(0);
            StorageService.Save(playerSkills, StorageKeys.PlayerSkills, false);
            return playerSkills;
        }

        public static List<Skill> GetPlayerSkills(Storage storage)
        {
            List<Skill> skills = new List<Skill>();
            // SkillLevels is indexed by skill id.
            for (int i = 0; i < storage.PlayerSkills.Count; i++)
            {

                Skill skill = SkillFactory.GetSkill(storage.PlayerSkills[i], storage.SkillLevels[storage.PlayerSkills[i]]);
                // Every player skill gets the same strike sound, whatever SkillData set.
                skill.SoundEffectName = "strike1";
                skills.Add(skill);
            }
            return skills;
        }

        public static List<Skill> GetOpponentSkills(int opponentId)
        {
            List<Skill> skills = new List<Skill>();
            List<int> skillsIds = new List<int>();
            // Each opponent gets exactly one skill at level 1: opponent 5 uses skill 50, and all
            // others use skill 0.
            if (opponentId == 5)
                skillsIds.Add(50);
            else
                skillsIds.Add(0);
            
            foreach (int id in skillsIds)
            {
                
                Skill skill = SkillFactory.GetSkill(id, 1);
                //Default values
                switch (opponentId)
                {
                    case 0:
                        skill.SoundEffectName = "dog_growl";
                        break;
                    case 1:
                        skill.SoundEffectName = "sheep";
                        break;
                    case 2:
                    case 3:
                        skill.SoundEffectName = "aircut";
                        break;
                    case 4:
                        skill.SoundEffectName = "king";
                        break;
                    case 5:
                        skill.SoundEffectName = "arrow";
                        break;
                    case 6:
                    case 7:
                    case 10:
                    case 14:
                        skill.SoundEffectName = "strike1";
                        break;
                    case 8:
                        skill.SoundEffectName = "bear";
                        break;
                    case 11:
                        skill.SoundEffectName = "Rat";
                        break;
                    case 12:
                        skill.SoundEffectName = "Eagle2";
                        break;
                       
                    // Ids with no case of their own, such as 9, 13 or anything above 14, fall back
                    // to the growl used by opponent 0.
                    default:
                        skill.SoundEffectName = "dog_growl";
                        break;
                }

                skills.Add(skill);
            }

            return skills;

        }
    }
}
