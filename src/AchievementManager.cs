/*
 * Holds a fixed catalog of 32 achievements and a parallel array of earned flags that is persisted
 * in PlayerPrefs as a bitmask. Instance() creates one shared manager on first use; its constructor
 * fills the catalog and then loads the flags. The check methods test a move, a beaten move, a win
 * streak or final scores, and each returns an achievement id or -1 for none. Such ids can be
 * passed to earnedAchievements to mark and save them, and to totalPointsForAchievements to sum
 * their points.
 */
using UnityEngine;
/// <summary>
/// Catalog entry holding localization keys for the name and description, plus the points the
/// achievement is worth.
/// </summary>
public class Achievement
{
	public string nameKey;
	public string descriptionKey;
	public int points;
	
	public Achievement(string nameKey, string descriptionKey, int points){
		this.nameKey = nameKey;
		this.descriptionKey = descriptionKey;
		this.points = points;
	}
}

public class AchievementManager
{
	/// <summary>
	/// Enum values are the indexes into _achievements and _earned. The second sixteen values are
	/// online counterparts that reuse the text keys and points of the first sixteen, but no check
	/// method here returns them.
	/// </summary>
	private enum AchievementID{
		ThreeOfAKindPlayed,
		StraightPlayed,
		FlushPlayed,
		FullHousePlayed,
		FourOfAKindPlayed,
		StraightFlushPlayed,
		BeatKFullHouseUp,
		WinStreak3,
		WinStreak5,
		WinStreak10,
		PointsWon3,
		AllBurntWon,
		PerfectGameWon,
		Points1000,
		Points5000,
		Points10000,
		OnlineThreeOfAKindPlayed,
		OnlineStraightPlayed,
		OnlineFlushPlayed,
		OnlineFullHousePlayed,
		OnlineFourOfAKindPlayed,
		OnlineStraightFlushPlayed,
		OnlineBeatKFullHouseUp,
		OnlineWinStreak3,
		OnlineWinStreak5,
		OnlineWinStreak10,
		OnlinePointsWon3,
		OnlineAllBurntWon,
		OnlinePerfectGameWon,
		OnlinePoints1000,
		OnlinePoints5000,
		OnlinePoints10000
	}
	
	private Achievement[] _achievements;
	private bool[] _earned;
	/// <summary>
	/// Must equal the number of AchievementID values, because the constructor indexes the array by
	/// enum value and the saved bitmask holds one bit per id.
	/// </summary>
	private int _numberOfAchievements = 32;
	/// <summary>
	/// This field is public and static, so outside code can replace or clear it; Instance() builds
	/// a new manager only when it is null.
	/// </summary>
	public static AchievementManager _instance;
	
	public AchievementManager(){
		_achievements = new Achievement[_numberOfAchievements];
		_achievements[(int) AchievementID.ThreeOfAKindPlayed] = new Achievement("Achievement.TheThree", "Achievement.TheThreeDesc", 1);
		_achievements[(int) AchievementID.StraightPlayed] = new Achievement("Achievement.StraightShot", "Achievement.StraightShotDesc", 2);
		_achievements[(int) AchievementID.FlushPlayed] = new Achievement("Achievement.FlushIt", "Achievement.FlushItDesc", 3);
		_achievements[(int) AchievementID.FullHousePlayed] = new Achievement("Achievement.FullHouse", "Achievement.FullHouseDesc", 5);
		_achievements[(int) AchievementID.FourOfAKindPlayed] = new Achievement("Achievement.FourOfAKind", "Achievement.FourOfAKindDesc", 10);
		_achievements[(int) AchievementID.StraightFlushPlayed] = new Achievement("Achievement.StraightFlush", "Achievement.StraightFlushDesc", 20);
		_achievements[(int) AchievementID.BeatKFullHouseUp] = new Achievement("Achievement.InYourFace", "Achievement.InYourFaceDesc", 10);
		_achievements[(int) AchievementID.WinStreak3] = new Achievement("Achievement.WinningStreak", "Achievement.WinningStreakDesc", 10);
		_achievements[(int) AchievementID.WinStreak5] = new Achievement("Achievement.OnFire", "Achievement.OnFireDesc", 30);
		_achievements[(int) AchievementID.WinStreak10] = new Achievement("Achievement.WinningSpree", "Achievement.WinningSpreeDesc", 100);
		_achievements[(int) AchievementID.PointsWon3] = new Achievement("Achievement.3Pointer", "Achievement.3PointerDesc", 1);
		_achievements[(int) AchievementID.AllBurntWon] = new Achievement("Achievement.AllBurnt", "Achievement.AllBurntDesc", 30);
		_achievements[(int) AchievementID.PerfectGameWon] = new Achievement("Achievement.PerfectGame", "Achievement.PerfectGameDesc", 100);
		_achievements[(int) AchievementID.Points1000] = new Achievement("Achievement.1000Points", "Achievement.1000PointsDesc", 100);
		_achievements[(int) AchievementID.Points5000] = new Achievement("Achievement.5000Points", "Achievement.5000PointsDesc", 100);
		_achievements[(int) AchievementID.Points10000] = new Achievement("Achievement.10000Points", "Achievement.10000PointsDesc", 100);
		_achievements[(int) AchievementID.OnlineThreeOfAKindPlayed] = new Achievement("Achievement.TheThree", "Achievement.TheThreeDesc", 1);
		_achievements[(int) AchievementID.OnlineStraightPlayed] = new Achievement("Achievement.StraightShot", "Achievement.StraightShotDesc", 2);
		_achievements[(int) AchievementID.OnlineFlushPlayed] = new Achievement("Achievement.FlushIt", "Achievement.FlushItDesc", 3);
		_achievements[(int) AchievementID.OnlineFullHousePlayed] = new Achievement("Achievement.FullHouse", "Achievement.FullHouseDesc", 5);
		_achievements[(int) AchievementID.OnlineFourOfAKindPlayed] = new Achievement("Achievement.FourOfAKind", "Achievement.FourOfAKindDesc", 10);
		_achievements[(int) AchievementID.OnlineStraightFlushPlayed] = new Achievement("Achievement.StraightFlush", "Achievement.StraightFlushDesc", 20);
		_achievements[(int) AchievementID.OnlineBeatKFullHouseUp] = new Achievement("Achievement.InYourFace", "Achievement.InYourFaceDesc", 10);
		_achievements[(int) AchievementID.OnlineWinStreak3] = new Achievement("Achievement.WinningStreak", "Achievement.WinningStreakDesc", 10);
		_achievements[(int) AchievementID.OnlineWinStreak5] = new Achievement("Achievement.OnFire", "Achievement.OnFireDesc", 30);
		_achievements[(int) AchievementID.OnlineWinStreak10] = new Achievement("Achievement.WinningSpree", "Achievement.WinningSpreeDesc", 100);
		_achievements[(int) AchievementID.OnlinePointsWon3] = new Achievement("Achievement.3Pointer", "Achievement.3PointerDesc", 1);
		_achievements[(int) AchievementID.OnlineAllBurntWon] = new Achievement("Achievement.AllBurnt", "Achievement.AllBurntDesc", 30);
		_achievements[(int) AchievementID.OnlinePerfectGameWon] = new Achievement("Achievement.PerfectGame", "Achievement.PerfectGameDesc", 100);
		_achievements[(int) AchievementID.OnlinePoints1000] = new Achievement("Achievement.1000Points", "Achievement.1000PointsDesc", 100);
		_achievements[(int) AchievementID.OnlinePoints5000] = new Achievement("Achievement.5000Points", "Achievement.5000PointsDesc", 100);
		_achievements[(int) AchievementID.OnlinePoints10000] = new Achievement("Achievement.10000Points", "Achievement.10000PointsDesc", 100);
		
		//Load the achievements
		loadAchievements();
	}
		

	/// <summary>
	/// Creates the shared manager on first use; that first call also reads the earned flags from
	/// PlayerPrefs.
	/// </summary>
	public static AchievementManager Instance()
	{
		if(_instance == null){
			_instance = new AchievementManager();
		}
		return _instance;
	}
	
	/// <summary>
	/// Returns the internal array itself, so any change the caller makes to its elements affects
	/// the manager.
	/// </summary>
	public Achievement[] getAchievements()
	{
		return _achievements;
	}
	
	
	/// <summary>
	/// Marks each id as earned, then writes the whole set to PlayerPrefs once. Repeated ids are
	/// harmless. An id outside 0–31 throws before the save runs.
	/// </summary>
	public void earnedAchievements(int[] achievementIds){
		foreach(int id in achievementIds){
			_earned[id] = true;
		}
		saveAchievements();
	}
	
	/// <summary>
	/// Reads one int per block of 32 ids, stored under "Achievement" plus the block start; with 32
	/// ids that key is "Achievement0". Bit j set means id j is earned, and a missing key reads as
	/// 0, so nothing is earned.
	/// </summary>
	private void loadAchievements(){
		
		_earned = new bool[_numberOfAchievements];
		for(int i = 0; i < _numberOfAchievements; i += 32){
			int value = PlayerPrefs.GetInt("Achievement" + i, 0);
			
			for(int j = i; j < _numberOfAchievements; j++){
				_earned[j] = (value & (1 << j)) != 0;
			}
		}
	}
	
	/// <summary>
	/// Replaces every earned flag from a bitmask and saves the result. For example, 5 (binary 101)
	/// marks ids 0 and 2 as earned and clears all the rest.
	/// </summary>
	public void LoadByAchievementInt(int achievementint){
		_earned = new bool[_numberOfAchievements];
		for(int i = 0; i < _numberOfAchievements; i ++){
			_earned[i] = (achievementint & (1 << i)) != 0;
		}
		saveAchievements();
	}
	
	/// <summary>
	/// Inverse of loadAchievements: packs the flags into the same keyed int and flushes
	/// PlayerPrefs. Example: if only ids 0 and 3 are earned, the value is 1 + 8 = 9. Id 31 sets the
	/// sign bit, so the stored value can be negative.
	/// </summary>
	public void saveAchievements(){
		for(int i = 0; i < _numberOfAchievements; i += 32){
			int value = 0;
			
			for(int j = i; j < _numberOfAchievements; j++){
				if(_earned[j])
					value += (1 << (j & 31));
			}
			
			PlayerPrefs.SetInt("Achievement" + i, value);
		}
		
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// There is no range check, so an index outside 0–31 throws.
	/// </summary>
	public bool hasEarned(int index){
		return _earned[index];
	}
	
	/// <summary>
	/// Returns the first combination that matches, in this order, with a Big2Rules result of 0 or
	/// more counting as a match. Straight flush is tested before straight and flush, so a move that
	/// passes all three tests reports StraightFlushPlayed.
	/// </summary>
	public int checkForMoveAchievement(int[] move){
		
		if(Big2Rules.isThreeOfAKind(move) >= 0) return (int) AchievementID.ThreeOfAKindPlayed;
		if(Big2Rules.isStraightFlush(move) >= 0) return (int) AchievementID.StraightFlushPlayed;
		if(Big2Rules.isStraight(move) >= 0) return (int) AchievementID.StraightPlayed;
		if(Big2Rules.isFlush(move) >= 0) return (int) AchievementID.FlushPlayed;
		if(Big2Rules.isFullHouse(move) >= 0) return (int) AchievementID.FullHousePlayed;
		if(Big2Rules.isFourOfAKind(move) >= 0) return (int) AchievementID.FourOfAKindPlayed;
		
		return -1;
	}
	
	/// <summary>
	/// Only moves of five or more cards count. The move to beat must score at least 310 by
	/// scoreForFiveCards, and canPlay must report the move as a valid play over it.
	/// </summary>
	public int checkForBeatMoveAchievement(int[] move, int [] moveToBeat){
		if(moveToBeat == null) return -1;
		if(move == null) return -1;
		if(move.Length < 5) return -1;
		if(Big2Rules.scoreForFiveCards(moveToBeat) >= 310 && Big2Rules.canPlay(move, moveToBeat) == Big2Rules.Big2ErrorCode.Valid) return (int) AchievementID.BeatKFullHouseUp;
		
		return -1;
	}
	
	/// <summary>
	/// Matches exact streak lengths only, so a streak of 4 or 11 returns -1.
	/// </summary>
	public int checkForStreakAchievement(int streak){
		switch(streak){
			case 3:
				return (int) AchievementID.WinStreak3;
			case 5:
				return (int) AchievementID.WinStreak5;
			case 10:
				return (int) AchievementID.WinStreak10;
		}
		return -1;
	}
	
	/// <summary>
	/// Looks only at the losers' scores: low needs each to be exactly -1, perfect needs each to be
	/// -52, and allBurnt needs each to be -16 or lower. Perfect is tested before allBurnt because
	/// -52 also passes the allBurnt test. Example: scores {12, -1, -1, -1} with winner 0 give
	/// PointsWon3. With no losers, all three flags stay true and PointsWon3 is returned.
	/// </summary>
	public int checkForScoreAchievement(int[] scores, int winner){
		bool low = true;
		bool allBurnt = true;
		bool perfect = true;
		for(int i = 0 ; i < scores.Length; i++){
			if(i != winner){
				if(scores[i] != -1) low = false;
				if(scores[i] > -16) allBurnt = false;
				if(scores[i] != -52) perfect = false;
			}
		}
		
		if(low) return (int) AchievementID.PointsWon3;
		if(perfect) return (int) AchievementID.PerfectGameWon;
		if(allBurnt) return (int) AchievementID.AllBurntWon;
		
		
		return -1;
	}
	
	/// <summary>
	/// Sums catalog points for the given ids, counting a repeated id each time. Example: ids {0, 2}
	/// give 1 + 3 = 4.
	/// </summary>
	public int totalPointsForAchievements(int[] achievementIds){
		int total = 0;
		foreach(int id in achievementIds){
			total += _achievements[id].points;
		}
		return total;
	}
}
