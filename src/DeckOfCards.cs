/*
 * Holds a 52-card deck of values 0–51, shuffles it and deals hands.
 */
using UnityEngine;

public class DeckOfCards
{
	private int[] deck = new int[52];
	public DeckOfCards()
	{
		for (int i = 0; i < 52; i++) 
		{
			deck[i] = i;
		}
	}

	public void Shuffle()
	{
		for (int i = 0; i < 52; i++) 
		{
			// With ints, Random.Range excludes the upper bound, so the swap index lies in i..51.
			int randomIndexToSwap = Random.Range(i,52);
			int temp = deck[i];
			deck[i] = deck[randomIndexToSwap];
			deck[randomIndexToSwap] = temp;
		}
	}

	/// <summary>
	/// Reshuffles on every call and deals round-robin: card i goes to hand i % numOfHands, slot i /
	/// numOfHands. With 4 hands, deck[5] lands in hand 1, slot 1.
	/// </summary>
	public int[,] getHands(int numOfHands, int numOfCards)
	{
		if (numOfHands * numOfCards > 52) 
		{
			Debug.LogError ("We do not have enough cards for " + numOfHands + " " + numOfCards);
			return null;
		} 
		else 
		{
			Shuffle();
			int[,] cards = new int[numOfHands,numOfCards];
			for (int i = 0; i < numOfCards*numOfHands; i++) 
			{
				//What hand do we place the car
				int hand = i % numOfHands;
				int index = i / numOfHands;
				cards [hand, index] = deck [i];
				
			}
			return cards;
		}
	}
}
