/*
 * Holds one battle's boss link, texts and per-level tables. Each list is indexed by zero-based
 * level, so the preview dialogs show index 0 as level 1.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Brarovan.Battles {
    public class Battle
    {
        public int Id{ get; set; }
		public string Name{ get; set; }
        public string Text{ get; set; }
        public string Description{ get; set; }
        public int BossId{ get; set; }
        public int TimeRewardGold{ get; set; }
        public List<Challenge> Challenges;

		public List<int> BossStrength{ get; set; }
		public List<int> BossHealth{ get; set; }	

        public List<int> GoldRewards{ get; set; }
        public List<int> ItemRewards{ get; set; }
        public List<int> CurrencyRewards{ get; set; }
        public List<int> EnergyRewards{ get; set; }

        public Battle(int id)
        {
			
			Id = id;
            // Challenges are loaded once here, keyed by the constructor id; setting Id later
            // through its setter does not reload them.
            Challenges = Battles.ChallengeData.GetBattleChallenges(id);
        }
    }

}
