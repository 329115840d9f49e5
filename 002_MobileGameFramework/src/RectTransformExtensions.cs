/*
 * Tells whether a RectTransform lies on a camera's screen: its rect, mapped to screen points,
 * overlaps the screen.
 */
using UnityEngine;

public static class RectTransformExtensions
{
	public static bool IsVisibleFrom(this RectTransform rectTransform, Camera camera)
	{
		Vector3[] corners = new Vector3[4];
		rectTransform.GetWorldCorners(corners);

		Vector3 bottomLeft = camera.WorldToScreenPoint(corners[0]);
		Vector3 topRight = camera.WorldToScreenPoint(corners[2]);
		Rect onScreen = Rect.MinMaxRect(bottomLeft.x, bottomLeft.y, topRight.x, topRight.y);

		return onScreen.Overlaps(new Rect(0f, 0f, Screen.width, Screen.height));
	}
}
