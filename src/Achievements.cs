/*
 * Tracks player progress counters per category, stores them as JSON in PlayerPrefs and pushes
 * achievement steps to Google Play Games. Initialize restores the counters at startup. UpdateValue
 * adds to one counter, saves all of them, then calls Report for each achievement tied to that
 * category. Report maps each achievement to its platform id and increments it when a user is
 * signed in. Counters keep growing while signed out, because only Report checks authentication.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.Events;
using UnityEngine.UI;

public class Achievements
{

	/// <summary>
	/// Counter per AchievementValueType cast to int; the keys become strings in the stored JSON,
	/// which is why Initialize parses them back with int.Parse.
	/// </summary>
	static Dictionary<int, int> values;

	public static void Initialize()
	{
		values = null;
		if(PlayerPrefs.HasKey(Strings.achievementsValues))
		{
			var stored = Facebook.MiniJSON.Json.Deserialize(PlayerPrefs.GetString (Strings.achievementsValues)) as Dictionary<string, object>;
			values = stored.ToDictionary(item => int.Parse(item.Key), item => int.Parse(item.Value.ToString()));
		}
		// A missing key leaves values null, so a fresh install starts with the Level counter at 1.
		if(values == null)
		{
			values = new Dictionary<int, int>();
			values.Add((int)AchievementValueType.Level, 1);
		}
	}

	public static void UpdateValue(AchievementValueType type, int byValue = 1)
	{
		double value = 0;
		
		// Covers UpdateValue running before Initialize, starting from the same default.
		if(values == null)
		{
			values = new Dictionary<int, int>();
			values.Add((int)AchievementValueType.Level, 1);
		}

		if(values.ContainsKey((int)type))
		{
			values[(int)type] += byValue;
		}
		else
		{
			values.Add((int)type, byValue);
		}
		// Every change writes the whole dictionary back, so the stored JSON matches memory after
		// each update.
		PlayerPrefs.SetString(Strings.achievementsValues, Facebook.MiniJSON.Json.Serialize(values));
		// Held as a double so the percentages below don't truncate: 7 games gives 7 / 50 * 100 =
		// 14, not 0.
		value = values[(int)type];

		switch(type)
		{
			case AchievementValueType.Level:
			// Level achievements are reported only when the counter equals the user's current
			// level; with both at 10, the three reports carry 100, 20 and 10.
			if(values[(int)type] == Main.user.level)
			{
				Report(AchievementType.Level10, (value / 10) * 100);
				Report(AchievementType.Level50, (value / 50) * 100);
				Report(AchievementType.Level100, (value / 100) * 100);
			}
			break;

			case AchievementValueType.Games:
			Report(AchievementType.Games50, (value / 50) * 100);
			Report(AchievementType.Games500, (value / 500) * 100);
			Report(AchievementType.Games2500, (value / 2500) * 100);
			break;

			case AchievementValueType.Energy:
			Report(AchievementType.Energy25, (value / 25) * 100);
			Report(AchievementType.Energy50, (value / 50) * 100);
			Report(AchievementType.Energy100, (value / 100) * 100);
			break;

			case AchievementValueType.Ads:
			Report(AchievementType.Ads25, (value / 25) * 100);
			break;

			case AchievementValueType.Boosters:
			Report(AchievementType.Boosters50, (value / 50) * 100);
			Report(AchievementType.Boosters100, (value / 100) * 100);
			Report(AchievementType.Boosters500, (value / 500) * 100);
			break;

			case AchievementValueType.Obstacles:
			Report(AchievementType.Obstacles50, (value / 50) * 100);
			Report(AchievementType.Obstacles100, (value / 100) * 100);
			Report(AchievementType.Obstacles500, (value / 500) * 100);
			break;
		}
	}

	static void Report(AchievementType type, double value)
	{
		// Signed-out users get no platform calls; UpdateValue has already saved the counter.
		if(!Social.localUser.authenticated)
		{
			return;
		}

		string id = string.Empty;

		switch(type)
		{
			case AchievementType.Level10:
			id = "ACHIEVEMENT_ID_LEVEL_10";
			break;
			case AchievementType.Level50:
			id = "ACHIEVEMENT_ID_LEVEL_50";
			break;
			case AchievementType.Level100:
			id = "ACHIEVEMENT_ID_LEVEL_100";
			break;
			case AchievementType.Games50:
			id = "ACHIEVEMENT_ID_GAMES_50";
			break;
			case AchievementType.Games500:
			id = "ACHIEVEMENT_ID_GAMES_500";
			break;
			case AchievementType.Games2500:
			id = "ACHIEVEMENT_ID_GAMES_2500";
			break;
			case AchievementType.Energy25:
			id = "ACHIEVEMENT_ID_ENERGY_25";
			break;
			case AchievementType.Energy50:
			id = "ACHIEVEMENT_ID_ENERGY_50";
			break;
			case AchievementType.Energy100:
			id = "ACHIEVEMENT_ID_ENERGY_100";
			break;
			case AchievementType.Ads25:
			id = "ACHIEVEMENT_ID_ADS_25";
			break;
			case AchievementType.Boosters50:
			id = "ACHIEVEMENT_ID_BOOSTERS_50";
			break;
			case AchievementType.Boosters100:
			id = "ACHIEVEMENT_ID_BOOSTERS_100";
			break;
			case AchievementType.Boosters500:
			id = "ACHIEVEMENT_ID_BOOSTERS_500";
			break;
			case AchievementType.Obstacles50:
			id = "ACHIEVEMENT_ID_OBSTACLES_50";
			break;
			case AchievementType.Obstacles100:
			id = "ACHIEVEMENT_ID_OBSTACLES_100";
			break;
			case AchievementType.Obstacles500:
			id = "ACHIEVEMENT_ID_OBSTACLES_500";
			break;
		}

		// Each call advances the achievement by exactly one step, and the success flag in the
		// callback is not acted on.
		PlayGamesPlatform.Instance.IncrementAchievement(id, 1, (bool success) => {
			
		});
	}
}
