using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class TouchInputTests : StandInTest
{
	[Fact]
	public void TapReachesListenersAsBeganThenEnded()
	{
		if (RunInFreshApp()) return;
		var seen = new List<(Vector2, TouchPhase)>();
		TouchInput.TouchInputEventHandler listener = e => seen.Add((e.touchPosition, e.touchPhase));
		TouchInput.OnTouch += listener;
		try
		{
			Host.Build(() => new GameObject("TouchInput").AddComponent<TouchInput>());
			Host.Tap(new Vector2(120, 340));
			Host.Step(3);
		}
		finally { TouchInput.OnTouch -= listener; }

		Assert.Equal(new[] { (new Vector2(120, 340), TouchPhase.Began), (new Vector2(120, 340), TouchPhase.Ended) }, seen);
	}
}
