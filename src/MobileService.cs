/*
 * Wraps an Azure Mobile Services client in static helpers for a game backend. The client is built
 * lazily on first use and shared by every method. The helpers read and write rows in leaderboard,
 * kill-count, online-player and action tables. Most write helpers look up a row by player id and
 * update the first match, or insert a new row when none exists. They return void and discard any
 * exception, so callers get no result and no error.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.MobileServices;
using Microsoft.WindowsAzure.MobileServices.Query;
using System.Linq.Expressions;
using Brarovan.Player;

namespace Brarovan
{
    public static class MobileService
    {
        /// <summary>
        /// Kinds of player activity. Values up to CompleteQuest are set by hand; the rest count on
        /// from 13, so OpenChest is 14 and UseCrystal is 24.
        /// </summary>
        public enum PlayerAction
        {
            EnterLevel = 0,
            LeaveLevel = 1,
            BuyItem = 2,
            SellItem = 3,
            LearnSkill = 4,
            LevelUp = 5,
            FoundBattle = 6,
            RandomFight = 7,
            WinRandomFight = 8,
            LoseRandomFight = 9,
            WinBattle = 10,
            LoseBattle = 11,
            EnterBattle = 12,
            CompleteQuest = 13,
            OpenChest,
            EmpowerArmor,
            UpgradeSkill,
            UsePotion,
            GemPurchase,
            ErrorInGamePurchase,
            Exception,
            InAppPurchase,
            OnlineBattle,
            RewardCrystal,
            UseCrystal,
        }

        private static MobileServiceClient _mobileService;
        /// <summary>
        /// Creates the shared client on first access; CurrentPlatform.Init runs just before the
        /// client is built, and later reads return the same instance.
        /// </summary>
        public static MobileServiceClient mobileService { 
			get { 
				if(_mobileService == null)
				{
					CurrentPlatform.Init();				
					MobileService._mobileService = new MobileServiceClient("https://game-backend.example/", "YOUR_APPLICATION_KEY");				
				}		
				return _mobileService; 
			} 
		}
		
		#region INSERT
        /// <summary>
        /// Returns void, so the caller goes on before the insert finishes; a failed insert is
        /// caught and dropped.
        /// </summary>
        public static async void Insert<T>(T item)
        {
            try
            {
                await mobileService.GetTable<T>().InsertAsync(item);
            }
            catch(Exception ex)
            {
            }
        }
		#endregion

		#region UPDATE
        /// <summary>
        /// Like Insert, the update runs unawaited by callers and any exception is discarded.
        /// </summary>
        public static async void Update<T>(T item)
        {
            try
            {
                await mobileService.GetTable<T>().UpdateAsync(item);
            }
            catch (Exception ex)
            {
            }
        }
		#endregion

		#region DAMAGE

        /// <summary>
        /// Gives the same Leaderboards0 table as GetDamageLeaderboards, for callers that build
        /// their own queries.
        /// </summary>
        public static IMobileServiceTable<Leaderboards0> GetDamageTable()
        {	
			return mobileService.GetTable<Leaderboards0>();
        }

        public static IMobileServiceTable<OnlinePlayer> GetOnlinePlayers()
        {
            return mobileService.GetTable<OnlinePlayer>();
        }
		
		
		
		#endregion

        #region ACTIONS

        /// <summary>
        /// Reads the Action table and treats a name as reserved if at least one row has that
        /// playerid; fetching up to ten rows is enough to decide.
        /// </summary>
        public static async Task<bool> IsNameReserved(string name)
        {
            var actions = await GetPlayerAction().Where(p => p.playerid == name).Take(10).ToListAsync();
            if (actions.Count > 0) return true;
            return false;
        }

        public static IMobileServiceTable<Action> GetPlayerAction()
        {
            return mobileService.GetTable<Action>();
        }

        /// <summary>
        /// Upserts the online-player row. The first row whose playerid matches is overwritten with
        /// the given stats, with health taken from the hero's MaxHealth. If no row matches, a new
        /// one is built and passed to Insert without awaiting.
        /// </summary>
        public static async void SynchronizeOnlinePlayer(string playerId, Player.Player player, int points, int level, string skills, string skillLevels, int wins, int losses)
        {
            try
            {
                var players = await mobileService.GetTable<OnlinePlayer>().Where(p => p.playerid == playerId).ToListAsync();
                if (players.Count > 0)
                {
                    var p = players[0];
                    p.points = points;
                    p.health = player.Hero.MaxHealth;
                    p.speed = player.Hero.Speed;
                    p.strength = player.Hero.Strength;
                    p.level = level;
                    p.skills = skills;
                    p.skilllevels = skillLevels;
                    p.wins = wins;
                    p.losses = losses;
                    await mobileService.GetTable<OnlinePlayer>().UpdateAsync(p);
                }
                else
                {
                    OnlinePlayer o = new OnlinePlayer() { health = player.Hero.MaxHealth, level = level, playerid = playerId, points = points, skilllevels = skillLevels, skills = skills, speed = player.Hero.Speed, strength = player.Hero.Strength, wins = wins, losses = losses };
                    MobileService.Insert<OnlinePlayer>(o);
                }
            }
            catch (Exception) { }
        }


        /// <summary>
        /// Renames a player across three tables. Each table has its own try block, so a failure in
        /// one still lets the later ones run.
        /// </summary>
        public static async void UpdatePlayerName(string oldName, string newName)
        {
            try
            {
                //LEADERBOARDS
                var leaderboard = await mobileService.GetTable<Leaderboards0>().Where(p => p.playerid == oldName).ToListAsync();
                // Only the first matching leaderboard row is renamed.
                if (leaderboard.Count > 0)
                {
                    var table = leaderboard[0];
                    table.playerid = newName;
                    await mobileService.GetTable<Leaderboards0>().UpdateAsync(table);
                }
            }
            catch (Exception) { }
            try
            {
                //KILLCOUNT
                var killcounts = await mobileService.GetTable<KillCount>().Where(p => p.playerid == oldName).ToListAsync();
                // Every kill-count row is renamed, since a player can have one row per boss.
                foreach (KillCount t in killcounts)
                {
                    t.playerid = newName;
                    await mobileService.GetTable<KillCount>().UpdateAsync(t);
                }
            }
            catch (Exception) { }

            //ONLINEPLAYER
            try
            {
                var players = await mobileService.GetTable<OnlinePlayer>().Where(p => p.playerid == oldName).ToListAsync();
                // As with the leaderboard, only the first matching online-player row is changed.
                if (players.Count > 0)
                {
                    var player = players[0];
                    player.playerid = newName;
                    await mobileService.GetTable<OnlinePlayer>().UpdateAsync(player);
                }
            }
            catch (Exception) { }
        }

		#endregion

		#region DAMAGE

		/// <summary>
		/// Stores the given damage as the player's record, replacing the old value even if it was
		/// higher. Version is set to 1 on both update and insert.
		/// </summary>
		public static async void UpdateDamageRecord(int damage, string playerId)
        {
            try
            {
                var record = await mobileService.GetTable<Leaderboards0>().Where(p => p.playerid == playerId).ToListAsync();
                if (record.Count > 0)
                {
                    var p = record[0];
                    p.damage = damage;
                    // Version is written on every update, not only when the row is created.
                    p.version = 1;
                    await mobileService.GetTable<Leaderboards0>().UpdateAsync(p);
                }
                else
                {
                    Leaderboards0 o = new Leaderboards0() { playerid = playerId, damage = damage, version = 1 };
                    MobileService.Insert<Leaderboards0>(o);
                }
            }
            catch (Exception ex) { }
		}
		
		public static IMobileServiceTable<Leaderboards0> GetDamageLeaderboards()
        {	
			return mobileService.GetTable<Leaderboards0>();
        }

        #endregion

        #region BOSS KILLCOUNT
        public static IMobileServiceTable<KillCount> GetKillcountTable()
        {
			return mobileService.GetTable<KillCount>();
		}

        /// <summary>
        /// Sets an absolute kill count for one boss and player pair, matched on both bossid and
        /// playerid. lastkill takes the local time.
        /// </summary>
        public static async void UpdateKillCount(int bossId, string playerId, int kills)
        {
            try
            {
                var record = await mobileService.GetTable<KillCount>().Where(p => p.bossid == bossId && p.playerid == playerId).ToListAsync();
                if (record.Count > 0)
                {
                    var p = record[0];
                    p.lastkill = DateTime.Now;
                    p.kills = kills;
                    await mobileService.GetTable<KillCount>().UpdateAsync(p);
                }
                else
                {
                    KillCount o = new KillCount();
                    o.bossid = bossId;
                    o.lastkill = DateTime.Now;
                    o.playerid = playerId;
                    o.kills = kills;
                    MobileService.Insert<KillCount>(o);
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Adds one kill instead of setting a total. A row holding 4 kills is saved with 5. With no
        /// matching row, a new one is inserted starting at 1.
        /// </summary>
        public static async void UpdateKillCount(int bossId, string playerId)
        {
            try
            {
                var record = await mobileService.GetTable<KillCount>().Where(p => p.bossid == bossId && p.playerid == playerId).ToListAsync();
                if (record.Count > 0)
                {
                    var p = record[0];
                    p.lastkill = DateTime.Now;
                    p.kills = p.kills + 1;
                    await mobileService.GetTable<KillCount>().UpdateAsync(p);
                }
                else
                {
                    KillCount o = new KillCount();
                    o.bossid = bossId;
                    o.lastkill = DateTime.Now;
                    o.playerid = playerId;
                    // A first kill starts the count at 1, matching the increment used for existing
                    // rows.
                    o.kills = 1;
                    MobileService.Insert<KillCount>(o);
                }
            }
            catch (Exception ex) { }
        }
		#endregion	
			
    }
}
