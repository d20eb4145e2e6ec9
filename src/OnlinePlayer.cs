/*
 * Plain data classes made of lowercase auto-properties. OnlinePlayer holds a player's level,
 * points, stats, wins and losses, with skills and skill levels kept as strings. Login pairs an id
 * with a player id, KillCount counts kills per boss with the last kill time, and Leaderboards0
 * holds a damage value and a version.
 */
using System;
using static Brarovan.MobileService;
using Brarovan.Gear;

namespace Brarovan
{
	public class OnlinePlayer
	{
		public string id { get; set; }
		public string playerid { get; set; }
		public int level { get; set; }
		public int points { get; set; }
		public int health { get; set; }
		public int strength { get; set; }
		public int speed { get; set; }
		public string skills { get; set; }
		public string skilllevels { get; set; }
		public int wins { get; set; }
		public int losses { get; set; }
	}

	public class Login
	{
		public string id { get; set; }
		public string playerid { get; set; }
	}

	public class Action
	{
		public string id { get; set; }
		public string playerid { get; set; }
		public PlayerAction action { get; set; }
		/// <summary>
		/// Unlike the members around them, data1 and data2 are public fields, not properties, and
		/// both start at 0.
		/// </summary>
		public int data1 = 0;
		public int data2 = 0;
	}

	public class KillCount
	{
		public string id { get; set; }
		public int bossid { get; set; }
		public string playerid { get; set; }
		public DateTime lastkill { get; set; }
		public int kills { get; set; }
	}

	public class Leaderboards0
	{
		public string id { get; set; }
		public string playerid { get; set; }
		public int damage { get; set; }
		public int version { get; set; }
	}
}
