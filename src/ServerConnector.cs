using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The scene's table: the four seats (index 0 is the local user), the cards on the table and the
/// score rows. Event and response codes match the raw codes the clients read.
/// </summary>
public abstract class ServerConnector : MonoBehaviour
{
	public enum ServerType { Demo, Looking, MultiHost, MultiJoin }

	public enum EventType : byte
	{
		JoinTable = 103,
		LeaveTable = 104,
		NextGame = 107,
		Move = 109,
	}

	public enum ResponseType : byte
	{
		StartGame = 100,
		BotDecidedMove = 101,
		NextGame = 106,
		Move = 107,
		EndGame = 108,
		RejectedMove = 109,
		Dealt = 110,
		UpdatedTurnInfo = 111,
	}

	public GamePlayer[] players;
	public List<int>[] tableCards;
	public List<int[]> scoreList;
	public bool gameOver;
	public string tableName;
	public float firstMoveTime;
	public float oneMoveTime;

	public abstract bool isTableFull();
	public abstract bool canInvitePeople();
	public abstract void invitePeople();
	public abstract void clearTable();
	public abstract void nextGame(int[] pregameItems);
	public abstract void sendMove(int position, int[] cards);
	public abstract void leaveTable();
	public abstract ServerType getServerType();
	public abstract bool ReadyWaitingForOthers();
}
