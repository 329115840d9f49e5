/*
 * Counts down with separate minute and second labels. StartTimer stores the start, allowance and
 * challenge. Each Update measures elapsed time via UnbiasedTime and redraws the remainder, clamped
 * at zero.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UITimer : MonoBehaviour
{
	public Text timerText1;
	public Text timerText2;
	DateTime startTime = new DateTime();
	int availableSeconds;
	bool timerStarted = false;
	Challenge currentChallenge;

	public void SetTime(int seconds)
	{
		// Integer division gives whole minutes, wrapped below 60, and Insert spaces the two
		// digits. For example, 125 seconds shows "0 2" and "0 5".
		timerText1.text = Mathf.Floor((seconds/60)%60).ToString("00").Insert(1, " ");
		timerText2.text = Mathf.Floor((seconds%60)).ToString("00").Insert(1, " ");
	}

	public void StartTimer(System.DateTime startTime, int availableSeconds, Challenge currentChallenge)
	{
		this.startTime = startTime;
		this.availableSeconds = availableSeconds;
		this.currentChallenge = currentChallenge;
		timerStarted = true;
	}

	public void StopTimer()
	{
		timerStarted = false;
	}

	void Update () {
		if (timerStarted)
		{
			TimeSpan timePassed = UnbiasedTime.Instance.Now() - startTime;
			int timePassedSeconds = Mathf.FloorToInt((float)timePassed.TotalSeconds);

			SetTime(Math.Max(availableSeconds - timePassedSeconds, 0));

			// Once time runs out, TimerDone is called every frame until StopTimer clears the flag.
			if (availableSeconds - timePassedSeconds <= 0)
			{
				currentChallenge.TimerDone();
			}
		}
	}
}
