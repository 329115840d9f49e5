// Stand-in for Nice Vibrations (MoreMountains.NiceVibrations): the haptic feedback types the game
// names, and the vibration manager. There is no vibrator here: the feedback asked for is kept.
using System.Collections.Generic;

namespace MoreMountains.NiceVibrations
{
	public enum HapticTypes { Selection, Success, Warning, LightImpact, MediumImpact, HeavyImpact }

	public static class MMVibrationManager
	{
		public static readonly List<HapticTypes> played = new List<HapticTypes>();

		public static void Haptic(HapticTypes type) => played.Add(type);
	}
}
