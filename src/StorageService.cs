/*
 * Static helpers that keep ints, strings, int lists and dates in the private SharedPreferences
 * file "BetterHero", which is opened again through the application context on every call. Each
 * write calls Commit, which writes synchronously. Lists are stored as one comma-separated string
 * and dates as six int entries. Absent data reads back as 0, an empty string, null or
 * DateTime.MinValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Brarovan;
using Android.Content;

namespace Brarovan
{
	public static class StorageService
	{
		public static void Save(int value, string key)
		{
			var sharedPref = Android.App.Application.Context.GetSharedPreferences ("BetterHero", FileCreationMode.Private);
			var prefEditor = sharedPref.Edit ();
			prefEditor.PutInt (key, value);
			prefEditor.Commit ();
		}
		/// <summary>
		/// A missing key also gives 0, so a stored zero and no value look the same.
		/// </summary>
		public static int Get(string key)
		{
			var sharedPref = Android.App.Application.Context.GetSharedPreferences ("BetterHero", FileCreationMode.Private);
			return sharedPref.GetInt (key, 0);
		}
		public static void SaveString(string value, string key)
		{
			var sharedPref = Android.App.Application.Context.GetSharedPreferences ("BetterHero", FileCreationMode.Private);
			var prefEditor = sharedPref.Edit ();
			prefEditor.PutString (key, value);
			prefEditor.Commit ();
		}
		public static string GetString(string key)
		{
			var sharedPref = Android.App.Application.Context.GetSharedPreferences ("BetterHero", FileCreationMode.Private);
			return sharedPref.GetString (key, string.Empty);
		}
		public static List<int> GetList(string key)
		{
			var sharedPref = Android.App.Application.Context.GetSharedPreferences ("BetterHero", FileCreationMode.Private);
			var csv = sharedPref.GetString (key, string.Empty);
			// A missing entry and an empty string both give null, not an empty list, and so does
			// an empty list that Save wrote.
			if (string.IsNullOrEmpty (csv) || csv.Length == 0) {
				return null;
			}
			
			var result = new List<int>();
			// "3,7,12" splits into [3, 7, 12] and "5" becomes [5]; any piece that is not an
			// integer makes int.Parse throw.
			if(csv.Contains(',')) {
				var arr = csv.Split(new char[] { ',' });
				foreach(var s in arr) {
					result.Add(int.Parse(s));
				}
			} else {
				result.Add(int.Parse(csv));
			}
			return result;
		}
		public static void Save(List<int> value, string key, bool allowNull = false)
		{
			var sharedPref = Android.App.Application.Context.GetSharedPreferences ("BetterHero", FileCreationMode.Private);
			var prefEditor = sharedPref.Edit ();
			string str = "";
			// value must not be null here. For [1, 2, 3] this builds "1,2,3,", and the trim below
			// drops the last comma to give "1,2,3".
			foreach (var i in value) {
				str += i + ",";
			}
			if(str.Length > 0) {
				str = str.Substring(0, str.Length -1);
			}
			prefEditor.PutString (key, str);
			prefEditor.Commit ();
		}

		public static void Save(DateTime date, string key)
		{
			var sharedPref = Android.App.Application.Context.GetSharedPreferences ("BetterHero", FileCreationMode.Private);
			var prefEditor = sharedPref.Edit ();

			// Only whole seconds are kept; milliseconds and the DateTime Kind are not stored.
			prefEditor.PutInt (key + "year", date.Year);
			prefEditor.PutInt (key + "month", date.Month);
			prefEditor.PutInt (key + "day", date.Day);
			prefEditor.PutInt (key + "hour", date.Hour);
			prefEditor.PutInt (key + "minute", date.Minute);
			prefEditor.PutInt (key + "second", date.Second);

			prefEditor.Commit ();
		}

		public static DateTime GetDateTime(string key)
		{
			var sharedPref = Android.App.Application.Context.GetSharedPreferences ("BetterHero", FileCreationMode.Private);
			var year = sharedPref.GetInt (key + "year", 0);
			var month = sharedPref.GetInt (key + "month", 0);
			var day = sharedPref.GetInt (key + "day", 0);
			var hour = sharedPref.GetInt (key + "hour", 0);
			var minute = sharedPref.GetInt (key + "minute", 0);
			var second = sharedPref.GetInt (key + "second", 0);
			// An unsaved key reads year, month and day as 0, which the constructor rejects, so the
			// catch returns DateTime.MinValue instead.
			try {
				return new DateTime(year, month, day, hour, minute, second);					
			} catch(Exception) {
				return DateTime.MinValue;
			}
		}
	}
}
