// Stand-in for UnityEngine.UI: the widgets keep what the scripts set (text, colour, sprite, toggles,
// interactable) and draw nothing. Buttons are pressed through UnityEngine.StandIn.Host.Click.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		/// <summary>The tint that a cross-fade leads to (the engine fades the canvas renderer, not color).</summary>
		[System.NonSerialized] internal Color crossFadeColor = Color.white;

		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) => crossFadeColor = targetColor;
	}

	public class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		[System.NonSerialized] bool on;

		public bool isOn
		{
			get => on;
			set
			{
				if (on == value) return;
				on = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class CanvasScaler : Behaviour
	{
		public Vector2 referenceResolution = new Vector2(800, 600);
		public float matchWidthOrHeight;
	}

	public abstract class LayoutGroup : Behaviour
	{
		public RectOffset padding = new RectOffset();
	}

	public class HorizontalLayoutGroup : LayoutGroup { }
}
