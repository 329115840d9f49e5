/*
 * Forwards a touch on this collider's object to the linked card's TouchDown.
 */
using UnityEngine;

public class CardCollider : MonoBehaviour 
{
    public Card card;

	public void TouchDown ()
    {
        card.TouchDown();
    }
}
