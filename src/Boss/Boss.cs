/*
 * Defines enemy stats and a factory, BossData.GetBoss, that builds a Boss for ids 0 to 15 from
 * hard-coded values. In a fight, GetSkill draws a random hit value from SkillArray and GetXP a
 * random award from XP. Both pick uniformly among the array's slots, so repeated values weigh the
 * odds.
 */
using System;
using System.Collections.Generic;
using Brarovan.Gear;

namespace Brarovan.Boss
{
    /// <summary>
    /// A plain data holder with every property settable; GetBoss fills these properties through
    /// object initializers.
    /// </summary>
    public class Boss
    {
        public int Id {get;set;}
        public string Name {get;set;}
        public int MaxHealth {get;set;}
        public int MaxWaitTime {get;set;}
        public int Strength {get;set;}
        public int Speed {get;set;}
        public int[] Skills {get;set;}
        public int[] SkillArray {get;set;}

        public List<Gear.Gear> LootGear {get;set;}
        
        public string NextBoss {get;set;}

        public int[] XP {get;set;}

        public int UnlockLevelId {get;set;}

        public bool isBoss {get;set;}

        /// <summary>
        /// Object initializers run after this constructor, so GetBoss entries that set isBoss or
        /// UnlockLevelId override these defaults and the rest keep false and 1. For example, Wolf
        /// keeps UnlockLevelId 1, while Caveman id 2 gets 2.
        /// </summary>
        public Boss()
        {
            this.isBoss = false;
            UnlockLevelId = 1;
        }

        /// <summary>
        /// Next excludes its upper bound, so the index falls in 0 to Length-1 and the matching
        /// SkillArray slot is returned; Skills is not read here. With the zero-filled arrays most
        /// entries use, the result is always 0. Archer's array has one 50 among ten slots, so about
        /// one call in ten returns 50. An empty array makes Next return 0 and the index then
        /// throws, and a null array throws before that.
        /// </summary>
        public int GetSkill(){
            var ran = new Random();
            var skillId = ran.Next(0,this.SkillArray.Length);
            return SkillArray[skillId];
        
        }

        /// <summary>
        /// Uses the same uniform pick over XP. Ram's {10,12,14,16} gives each value with odds of 1
        /// in 4, and Rat's {8,7,7,8} gives 7 or 8 evenly.
        /// </summary>
        public int GetXP()
        {
            var ran = new Random();
            var xpId = ran.Next(0,this.XP.Length);
            return XP[xpId];
        }
        
    }
    

    public static class BossData {
        
        /// <summary>
        /// Builds a new Boss on every call, so callers may change the result freely. An id outside
        /// 0 to 15 returns the default Boss, whose Name and arrays are null, so calling GetSkill or
        /// GetXP on it would throw. No case sets LootGear or NextBoss, so both stay null.
        /// </summary>
        public static Boss GetBoss(int id){
            
             Boss b = new Boss(); 
            switch(id){
                case 0:
                    int[] basicSkill = {0,92};
                    // new int[10] holds ten zeros, and GetSkill draws from these for this entry.
                    int[] basicHit = new int[10];
                    
                    b = new Boss {Id=0,Name="Wolf",Skills=basicSkill, SkillArray=basicHit,MaxHealth=10,MaxWaitTime=4000,Strength=6,isBoss=false,Speed=5};
                    // XP is set after the initializer. This entry and each one below gives four
                    // values, one of which GetXP picks.
                    b.XP = new int[]{5,5,5,5};
                               break;

                case 1:
                    int[] basicSkill2 = {0};
                    int[] basicHit2 = new int[10];

                    
                    b = new Boss {Id=1,Name="Ram",Skills=basicSkill2, SkillArray=basicHit2,MaxHealth=45,MaxWaitTime=6000,Strength=13,isBoss=false,Speed=25};
                    b.XP = new int[]{10,12,14,16};
                               break;

                
                               
                               case 2:
                                int[] basicSkill3 = {0};
                                int[] basicHit3 = new int[10];
                                
                    // Ids 2 and 3 share the same name and stats; they differ only in UnlockLevelId
                    // and XP.
                    b = new Boss {Id=2,Name="Caveman",UnlockLevelId=2,Skills=basicSkill3, SkillArray=basicHit3,MaxHealth=4,MaxWaitTime=5500,Strength=7,isBoss=true,Speed=1};
                                        b.XP = new int[]{20,22,24,20};
                                           break;

                case 3: 
                    int[] cavemanSkill = {0};
                    int[] cavemanHit = new int[10];
                                           
                    b = new Boss {Id=3,Name="Caveman",UnlockLevelId=4,Skills=cavemanSkill, SkillArray=cavemanHit,MaxHealth=4,MaxWaitTime=5500,Strength=7,isBoss=true,Speed=1};
                    b.XP = new int[]{70,75,78,80};
                           break;
                case 4:
                    int[] kingSkill = {0};
                    int[] kingHit = new int[10];
                    
                    // King sets neither isBoss nor UnlockLevelId, so it keeps the constructor's
                    // false and 1.
                    b = new Boss {Id=4, Name="King",Skills=kingSkill,SkillArray=kingHit,MaxHealth=1000,MaxWaitTime=4000,Strength=60,Speed=150};
                    b.XP = new int[]{127,129,130,133};
                    break;
                    
                case 5:
                    int[] archerSkill = { 50};
                    // This is the only entry with a non-zero hit. One slot of ten is 50, which
                    // sets the odds that GetSkill returns it.
                    int[] heavyHit = {50,0,0,0,0,0,0,0,0,0};

                    b = new Boss{Id=5,Name="Archer",Skills=archerSkill,SkillArray=heavyHit,MaxHealth=400,MaxWaitTime=4000,Strength=36,Speed=600,UnlockLevelId=8};
                    b.XP = new int[]{340,350,360,370};
                    break;

                case 6:
                    int[] knightSkill = {0};
                    int[] knightHit = new int[10];

                    b = new Boss {Id=6,Name="Knight",Skills=knightSkill,SkillArray=knightHit,MaxHealth=500,MaxWaitTime=4000,Strength=36,Speed=300,UnlockLevelId=5};
                    b.XP = new int[]{150,152,154,156};
                     break;
                case 7:

                    int[] pirateSkill = {0};
                    int[] pirateHit = new int[10];


                    b = new Boss {Id=7,Name="Pirate",Skills=pirateSkill,SkillArray=pirateHit,MaxHealth=150,MaxWaitTime=4000,Strength=24,UnlockLevelId=3,Speed=30};
                    b.XP = new int[]{45,50,47,53};
                   break;

                   case 8:
                   int[] bearSkill = {0};
                   int[] bearHit = new int[10];

                   b = new Boss{Id=8,Name="Bear",Skills=bearSkill,SkillArray=bearHit,MaxHealth=200,MaxWaitTime=4000,Strength=24,UnlockLevelId=6,Speed=1};
                   b.XP = new int[]{160,164,166,168};
                   break;
                   case 9:
                   int[] dogSkill = {0};
                   int[] dogHit = new int[10];

                   b = new Boss {Id=9,Name="Dog",Skills=dogSkill,SkillArray=dogHit,MaxHealth=80,MaxWaitTime=4000,Strength=16,Speed=100};
                   b.XP = new int[]{20,24,26,28};
                   break;
                   case 10:
                   int[] thiefSkill = {0};
                   int[] thiefHit = new int[10];

                   b = new Boss {Id=10,Name="Thief",Skills=thiefSkill,SkillArray = thiefHit, MaxHealth=90,MaxWaitTime=4000,Strength=18,UnlockLevelId=2,Speed=20};
                   b.XP = new int[]{18,22,24,20};
                   break;
                   case 11:
                   int[] ratSkill = {0};
                   int[] ratHit = new int[10];

                   b = new Boss{Id=11, Name = "Rat",Skills=ratSkill,SkillArray=ratHit,MaxHealth=25,MaxWaitTime=4000,Strength=7,Speed=20};
                   b.XP = new int[]{8,7,7,8};
                   break;
                   case 12:
                   int[] eagleSkill = {0};
                   int[] eagleHit = new int[10];

                   b = new Boss{Id=12, Name = "Eagle",Skills=eagleSkill,SkillArray=eagleHit,MaxHealth=85,MaxWaitTime=2500,Strength=17,Speed=380};
                   b.XP = new int[]{34,36,38,40};
                   break;
                   
                   case 13:
                   int[] tigerSkill = {0};
                   int[] tigerHit = new int[10];

                   b = new Boss{Id=13, Name = "Tiger",Skills=tigerSkill,SkillArray=tigerHit,MaxHealth=160,MaxWaitTime=3500,Strength=22,Speed=120};
                   b.XP = new int[]{50,54,56,58};
                   break;
                   case 14:
                   int[] spearmanSkill = {0};
                   int[] spearmanHit = new int[10];
                   b = new Boss{Id=14,Name="Spearman", Skills=spearmanSkill,SkillArray=spearmanHit,MaxHealth=800,MaxWaitTime=4000,Strength=24,UnlockLevelId=7,Speed=70};
                   b.XP = new int[]{200,210,220,230};
                   break;
                   case 15:
                   int[] cougarSkill = {0};
                   int[] cougarHit = new int[10];
                   // Cougar is the last id, so GetBoss(16) and above fall through to the default
                   // Boss.
                   b = new Boss{Id=15,Name="Cougar", Skills=cougarSkill,SkillArray=cougarHit,MaxHealth=360,MaxWaitTime=4000,Strength=25,Speed=150};
                   b.XP = new int[]{95,100,105,110};
                   break;
      }
            return b;
        }


    }
}
