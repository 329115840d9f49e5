// Stand-in for Nice Vibrations (MoreMountains.NiceVibrations): the haptic feedback types the game
// names.
namespace MoreMountains.NiceVibrations
{
	public enum HapticTypes { Selection, Success, Warning, LightImpact, MediumImpact, HeavyImpact }
}
