// Stand-in for the Unbiased Time plugin: the time is the machine's clock.
using System;

public class UnbiasedTime
{
	private static readonly UnbiasedTime instance = new UnbiasedTime();

	public static UnbiasedTime Instance { get { return instance; } }

	public DateTime Now()
	{
		return DateTime.Now;
	}
}
