/*
 * Plain data record for one challenge, tied to a battle through battleId, with a reward and a Data
 * value whose meaning depends on Type.
 */
using System;

namespace Brarovan.Battles {
    public class Challenge
    {
		public int Id{ get; set; }
		public string Name{ get; set; }
		public string Description{ get; set; }
		public int Reward{ get; set; }
		public int battleId{ get; set; }
        public ChallengeType Type{ get; set; }

        public int Data{ get; set; }


        public Challenge()
        {
        }
    }
}
