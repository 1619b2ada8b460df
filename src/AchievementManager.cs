/*
 * Maps internal achievement names to platform IDs and reports unlocks through Unity's Social API.
 * The world achievement name is built from the world index. The bonus achievement needs the bonus
 * levels of every listed world to be done. Each report uses 100 percent progress and no callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementManager
{
	public static readonly Dictionary<string, string> AchievementMap = new Dictionary<string, string>
	{
		{
			"ach_w1end",
			"ACHIEVEMENT_ID_W1END"
		},
		{
			"ach_w2end",
			"ACHIEVEMENT_ID_W2END"
		},
		{
			"ach_w3end",
			"ACHIEVEMENT_ID_W3END"
		},
		{
			"ach_w4end",
			"ACHIEVEMENT_ID_W4END"
		},
		{
			"ach_w5end",
			"ACHIEVEMENT_ID_W5END"
		},
		{
			"ach_w6end",
			"ACHIEVEMENT_ID_W6END"
		},
		{
			"ach_w7end",
			"ACHIEVEMENT_ID_W7END"
		},
		{
			"ach_w8end",
			"ACHIEVEMENT_ID_W8END"
		},
		{
			"ach_w9end",
			"ACHIEVEMENT_ID_W9END"
		},
		{
			"ach_w10end",
			"ACHIEVEMENT_ID_W10END"
		},
		{
			"ach_bonus",
			"ACHIEVEMENT_ID_BONUS"
		},
		{
			"ach_credits",
			"ACHIEVEMENT_ID_CREDITS"
		}
	};

	private const string ACH_WORLD_BASE_TEMPLATE = "ach_w{0}end";

	private const string ACH_BONUS = "ach_bonus";

	public void ShowUI()
	{
		Social.ShowAchievementsUI();
	}

	public void CheckWorldBaseCompletionAchievement(WorldData worldData)
	{
		// Normal worlds are checked on their base levels, and bonus worlds on their bonus levels.
		if ((!worldData.IsBonusWorld && worldData.AreBaseLevelsCompleted()) || (worldData.IsBonusWorld && worldData.AreBonusLevelsCompleted()))
		{
			// Index 3 yields "ach_w3end".
			string achName = string.Format(ACH_WORLD_BASE_TEMPLATE, worldData.Index);
			UnlockAchievement(achName);
		}
	}

	public void CheckBonusLevelCompletionAchievements(LevelSelectData selectData)
	{
		for (int i = 0; i < selectData.Worlds.Count; i++)
		{
			WorldData worldData = selectData.Worlds[i];
			// Null entries are skipped. Any unfinished world ends the check, and an empty list
			// unlocks the achievement.
			if (worldData != null && !worldData.AreBonusLevelsCompleted())
			{
				return;
			}
		}
		UnlockAchievement(ACH_BONUS);
	}

	/// <summary>
	/// Names missing from AchievementMap have no platform achievement and are ignored.
	/// </summary>
	public void UnlockAchievement(string achName)
	{
		string achId;
		if (AchievementMap.TryGetValue(achName, out achId))
		{
			Social.ReportProgress(achId, 100.0, null);
		}
	}
}
