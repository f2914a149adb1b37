/*
 * Serializable snapshot of a game: scores, round, turn, the last winner, and arrays of int lists
 * for hands and table cards. The empty constructor leaves every field at its default.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class GameState {

	public int[] scores;
	public int round;
	public bool inGame;
	public int lastWinner;
	public int turn;
	public List<int>[] hands;
	public List<int>[] tableCards;

	public GameState(){}

	public GameState(int[] scores, int round, bool inGame, int lastWinner, int turn, List<int>[] hands, List<int>[] tableCards){
		this.scores = scores;
		this.round = round;
		this.inGame = inGame;
		this.lastWinner = lastWinner;
		this.turn = turn;
		this.hands = hands;
		this.tableCards = tableCards;
	}
}
