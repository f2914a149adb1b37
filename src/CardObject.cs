/*
 * Card model: a value 0–51 with selection and lock flags, and a prefab name built from its suit
 * and rank. Equality compares the card value only; UserPlayerUI.SetCards relies on this when it
 * checks whether a new hand matches the current one.
 */
using UnityEngine;
using System;
public class CardObject : IEquatable<CardObject> {

	public int cardValue; 
	public bool selected;
	public bool cardlock;

	public CardObject(int v)
	{
		cardValue = v;
	}

	public bool Equals(CardObject obj)
	{
		return (this.cardValue == obj.cardValue);
	}

	/// <summary>
	/// Flips the selection and returns the new state.
	/// </summary>
	public bool Toggle()
	{
		selected = !selected;
		return selected;
	}

	public void SetLock(bool ilock)
	{
		cardlock = ilock;
	}

	/// <summary>
	/// The suit letter comes first, then the rank label. Value 45 is suit 1 and rank 11, which
	/// gives "CA".
	/// </summary>
	public string getPrefabName()
	{
		int suit = cardValue % 4;
		int val = cardValue/4;
		
		string prefabName = String.Empty;
		
		switch (suit) {
		case 0:
			prefabName = "D";
			break;
		case 1:
			prefabName = "C";
			break;
		case 2:
			prefabName = "H";
			break;
		case 3:
			prefabName = "S";
			break;
		default:
			break;
		}
		switch (val) {
		case 0: //3
			prefabName += "3";
			break;
		case 1:
			prefabName += "4";
			break;
		case 2:
			prefabName += "5";
			break;
		case 3:
			prefabName += "6";
			break;
		case 4:
			prefabName += "7";
			break;
		case 5:
			prefabName += "8";
			break;
		case 6:
			prefabName += "9";
			break;
		case 7:
			prefabName += "10";
			break;
		case 8:
			prefabName += "J";
			break;
		case 9:
			prefabName += "Q";
			break;
		case 10:
			prefabName += "K";
			break;
		case 11:
			prefabName += "A";
			break;
		case 12:
			prefabName += "2";
			break;
		default:
			break;
		}
		return prefabName;
	}
}
