/*
 * Tints a GameObject together with all its children, inactive ones included: every sprite renderer
 * and every UI graphic (images, texts). SetAlpha sets the opacity. SetBrightness scales each tint's
 * colour as it was before the first brightness change, so 1 brings the original colours back.
 * SetSaturation sets the HSV saturation of each tint and keeps its hue, value and opacity. SetAlpha
 * is also an extension method of GameObject.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public static class ColorTool
{
	private static ConditionalWeakTable<Component, object> originalColors = new ConditionalWeakTable<Component, object>();

	public static void SetAlpha(this GameObject target, float alpha)
	{
		Tint(target, (tinted, color) => new Color(color.r, color.g, color.b, alpha));
	}

	public static void SetBrightness(GameObject target, float brightness)
	{
		Tint(target, (tinted, color) =>
		{
			Color original = (Color)originalColors.GetValue(tinted, key => color);
			return new Color(original.r * brightness, original.g * brightness, original.b * brightness, color.a);
		});
	}

	public static void SetSaturation(GameObject target, float saturation)
	{
		Tint(target, (tinted, color) =>
		{
			float h, s, v;
			Color.RGBToHSV(color, out h, out s, out v);
			Color saturated = Color.HSVToRGB(h, saturation, v);
			saturated.a = color.a;
			return saturated;
		});
	}

	private static void Tint(GameObject target, Func<Component, Color, Color> change)
	{
		foreach (SpriteRenderer spriteRenderer in target.GetComponentsInChildren<SpriteRenderer>(true))
		{
			spriteRenderer.color = change(spriteRenderer, spriteRenderer.color);
		}

		foreach (Graphic graphic in target.GetComponentsInChildren<Graphic>(true))
		{
			graphic.color = change(graphic, graphic.color);
		}
	}
}
