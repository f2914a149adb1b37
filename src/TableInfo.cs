/*
 * Mutable pair of a table name and its current player count.
 */
using UnityEngine;

public class TableInfo {
	public string tablename;
	public int players;
	
	public TableInfo(string tablename, int players){
		this.tablename = tablename;
		this.players = players;
	}
}
