/*
 * Stores an achievement's type and its current and target progress as fields Unity serializes, and
 * builds a translated description from them.
 */
using System;
using UnityEngine;

/// <summary>
/// Mission linked to a challenge
/// </summary>
[Serializable]
public class Achievement
{
	[SerializeField]
	private AchievementTypes achievementType;
	[SerializeField]
	private int achievementCurrentValue;
	[SerializeField]
	private int achievementTargetValue;
	
	public AchievementTypes AchievementType
	{
		get
		{
			return achievementType;
		}
		
		internal set
		{
			achievementType = value;
		}
	}
	
	public int AchievementCurrentValue
	{
		get
		{
			return achievementCurrentValue;
		}
		
		internal set
		{
			achievementCurrentValue = value;
		}
	}
	
	public int AchievementTargetValue
	{
		get
		{
			return achievementTargetValue;
		}
		
		internal set
		{
			achievementTargetValue = value;
		}
	}
	
	public string GetDescription()
	{
		string language = Singleton<GameManager>.Instance.GameLanguage;
		// The enum value's name forms the lookup key, so renaming a value needs a matching key in
		// the translation file.
		string prefixedDescriptionTag = string.Format("Achievement.Descriptions.{0}", achievementType);
		
		string localised = Localization.GetString(language, prefixedDescriptionTag);
		// The translated text takes {0} as the current value and {1} as the target. For example, 3
		// and 10 in "{0}/{1}" give 3/10. A missing key comes back unchanged.
		return string.Format(localised, AchievementCurrentValue, AchievementTargetValue);
	}
}
