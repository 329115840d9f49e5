// Stand-in for I2 Localization (I2.Loc): no translation source is loaded here, so a term's
// translation is the term itself and a translated object is a blank placeholder named after it.
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		public static string CurrentLanguage { get; set; } = string.Empty;

		public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true,
			bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null)
		{
			return Term;
		}

		public static T GetTranslatedObject<T>(string Term) where T : Object
		{
			T placeholder = (T)System.Activator.CreateInstance(typeof(T), true);
			placeholder.name = Term;
			return placeholder;
		}
	}
}
