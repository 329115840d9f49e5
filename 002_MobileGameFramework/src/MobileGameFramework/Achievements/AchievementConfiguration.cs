using UnityEngine;

namespace MobileGameFramework.Achievements
{
	public class AchievementConfiguration : MonoBehaviour
	{
		public AchievementConfigurationData[] achievementData;
	}

	[System.Serializable]
	public class AchievementConfigurationData
	{
		public string id;
		public string idApple;
		public string idGoogle;
		public string idAmazon;
	}
}
