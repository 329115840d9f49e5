/*
 * Suit numbers as Card.suit and CardFaces hold them (spades 1, hearts 2, diamonds 3, clubs 4); the
 * red suits are the ones a challenge names.
 */
public class Suits
{
	public const int Hearts = 2;
	public const int Diamonds = 3;
}
