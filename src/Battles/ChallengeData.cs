/*
 * Holds a fixed table of six battle challenges. GetChallenge builds one from its id, and
 * GetBattleChallenges scans ids 0 to 5 to collect the ones tied to a given battle id.
 */
using System;
using System.Collections.Generic;

namespace Brarovan.Battles
{
    public static class ChallengeData
    {
        #region Public methods

        /// <summary>
        /// Returns a new list on each call. With id 2 it holds challenges 1 to 5, with id 0 only
        /// challenge 0, and with an id no entry uses it is empty.
        /// </summary>
        public static List<Challenge> GetBattleChallenges(int id)
        {
            var challenges = new List<Challenge>();

            // The bound 6 matches the number of cases in GetChallenge, so ids past it are never
            // scanned.
            for(int i = 0; i < 6; i ++)
            {
                var c = GetChallenge(i);
                if (c.battleId == id)
                    challenges.Add(c);
            }


            return challenges;
        }
        

        public static Challenge GetChallenge(int id){
            // Ids outside 0 to 5 match no case and return this default-constructed Challenge.
            Challenge chal = new Challenge();
            switch(id){

                


                case 0:
                    chal = new Challenge{battleId=0,Name="WIN THE CAVEMAN",Id=id,Reward=50,
                        Type=ChallengeType.Win};
                    break;

                
                case 1:
                    chal = new Challenge{battleId=2,Name="WIN THE CAVEMAN IN 60 SECONDS", Type=ChallengeType.Time, Data=60, Id=id,Reward=50};        
                    break;
                case 2:
                    chal = new Challenge{battleId=2,Name="WIN THE CAVEMAN WITHOUT USING POTION", Type=ChallengeType.NotUsingItem, Data=10, Id=id,Reward=50};        
                    break;
                case 3:
                    chal = new Challenge{battleId=2,Name="WIN THE CAVEMAN USING ONLY STRIKE", Type=ChallengeType.Skill, Data=0, Id=id,Reward=100};        
                    break;
                case 4:
                    chal = new Challenge{battleId=2,Name="WIN THE CAVEMAN IN 10 SECONDS", Type=ChallengeType.Time, Data=10, Id=id,Reward=500};        
                

               break;
                case 5:
                chal = new Challenge{battleId=2,Name="REACH TOP 50 IN LEADERBOARDS", Type=ChallengeType.LeaderBoards, Data=100, Id=id,Reward=500};        
                break;
              }


            return chal;
        }

        #endregion
    }
}
