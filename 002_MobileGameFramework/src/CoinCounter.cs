/*
 * Shows a coin or wildcard total and animates it counting up or down. AddCoins and RemoveCoins set
 * a signed amount still to apply and start a coroutine that enables counting after a delay; Update
 * then moves the shown number a step per frame until nothing remains. StopCoinAnimation snaps the
 * text back to the stored UserData total. The shown number is only display; the stored totals are
 * read, never written.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinCounter : MonoBehaviour
{
    public Text coinsText;

    public bool displayHorseshoes = false;

    /// <summary>
    /// Signed coins still to apply: positive counts up, negative counts down.
    /// </summary>
    private int coinsToAddForAnimation = 0;
	/// <summary>
	/// Magnitude of the whole animation, used only to compute the per-frame step.
	/// </summary>
	private int coinsToAddForAnimationTotal = 0;

    private float animationDuration = 0.0F;
    private float coinTickerTimeCounter = 0.0f;

    private int coinAmount = 0;

    private bool showCoinAnimation = false;

    private IEnumerator StartAnimationMethod;

    private int coinsPerAnimationUpdate = 4;

    private bool substractAmountFirst = false;
    private int coinsToSubtract = 0;

    public void SetCoinAmount(float amount)
    {
        coinsText.text = string.Format("{0:n0}", amount);
    }

    public void AddCoins(int amount, float startDelay, float animationDuration, bool substractAmountFirst = false)
	{
		this.substractAmountFirst = substractAmountFirst;
		if(substractAmountFirst)
			coinsToSubtract = amount;
		
		// A new animation starts only when none is pending; otherwise the amount joins the running
		// one.
		if(coinsToAddForAnimation <= 0)
        {
			// Resets the display to the stored total, minus the amount when substractAmountFirst
			// is set, so the count ends on the stored value.
			StopCoinAnimation();

			StartAnimationMethod = StartCoinAnimationWithDelay(startDelay);
			StartCoroutine(StartAnimationMethod);

			coinsToAddForAnimation = amount;
            coinsToAddForAnimationTotal = amount;
            this.animationDuration = animationDuration;
        }
        else
        {
            // The running animation already counts on from the shown amount, so nothing is
            // subtracted for this one.
            this.substractAmountFirst = false;
            coinTickerTimeCounter = 0.0f;

            coinsToAddForAnimation += amount;
            coinsToAddForAnimationTotal = coinsToAddForAnimation;

            // Duration only grows, so merging never speeds up an animation already running.
            if (this.animationDuration < (animationDuration + startDelay))
            {
                this.animationDuration = animationDuration + startDelay;
            }
        }

    }

	public void RemoveCoins(int amount)
	{
		StopCoinAnimation();

		// Remaining is negative for counting down, but the total stays positive so the step size
		// computed in Update is positive.
		coinsToAddForAnimation = -amount;
		coinsToAddForAnimationTotal = amount;
		animationDuration = 1;

		StartAnimationMethod = StartCoinAnimationWithDelay(0);
		StartCoroutine(StartAnimationMethod);
	}

	public void StopCoinAnimation()
	{
		if(StartAnimationMethod != null)
		{
			StopCoroutine(StartAnimationMethod);
		}

		showCoinAnimation = false;

		if(displayHorseshoes)
		{
			coinAmount = UserData.GetNumberOfWildCards();
		}
		else
		{
			coinAmount = UserData.coins;
		}

		if(substractAmountFirst)
		{
			substractAmountFirst = false;

			coinAmount -= coinsToSubtract;
		}

		coinsText.text = string.Format("{0:n0}", coinAmount);
		coinTickerTimeCounter = 0.0f;
		coinsToAddForAnimation = 0;
	}

	IEnumerator StartCoinAnimationWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);

		showCoinAnimation = true;
	}


	void Update ()
	{
		if(showCoinAnimation)
		{        
            // Step is total divided by frames in the duration; 600 coins over 1 second at 60 fps
            // gives 600/60 = 10, which is bumped to 11. A step of 0 also becomes 1, so small
            // totals still move.
            coinsPerAnimationUpdate = (int) (coinsToAddForAnimationTotal / (animationDuration * (1.0f/Time.deltaTime)));

			if(coinsPerAnimationUpdate%10 == 0)
				coinsPerAnimationUpdate++;

            if (coinsToAddForAnimation != 0)
			{
				coinTickerTimeCounter -= Time.deltaTime;
				
				int _coinsPerAnimationUpdate = coinsPerAnimationUpdate;

				if(coinsToAddForAnimation > 0)
				{
					// The last step is clamped so the count lands exactly on the target instead of
					// overshooting.
					if(coinsToAddForAnimation < _coinsPerAnimationUpdate)
					{
						_coinsPerAnimationUpdate = coinsToAddForAnimation;
					}

					coinAmount += _coinsPerAnimationUpdate;
					coinsToAddForAnimation -= _coinsPerAnimationUpdate;
				}
				else
				{
					if(coinsToAddForAnimation > -_coinsPerAnimationUpdate)
					{
						_coinsPerAnimationUpdate = Mathf.Abs(coinsToAddForAnimation);
					}

					coinAmount -= _coinsPerAnimationUpdate;
					coinsToAddForAnimation += _coinsPerAnimationUpdate;
				}

                coinsText.text = string.Format("{0:n0}", coinAmount);
			}
		}
	}
}
