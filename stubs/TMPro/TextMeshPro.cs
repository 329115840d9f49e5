// Stand-in for TextMesh Pro's text components: they keep the text and colour that the scripts set.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_Text : MaskableGraphic
	{
		public string text = "";
	}

	public class TextMeshProUGUI : TMP_Text { }
}
