/*
 * Keeps the current round's score in memory and stores the running total and the best single round
 * in PlayerPrefs. AddTotalScore adds to the stored total. SetSingleHighScore overwrites the best
 * without comparing, so callers decide what counts as a new best. Keys never stored read as 0.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour {

	public static ScoreManager instance;

	/// <summary>
	/// PlayerPrefs keys for the running total and the best single round.
	/// </summary>
	string totalScore = "_Total_Score";
	string singleHighScore = "_Single_High_Score";

	//本局分数
	int tempScore;

	void Awake()
	{
		instance = this;
	}

	public void ResetTempScore()
	{
		tempScore = 0;
	}

	public void AddTempScore(int _num)
	{
		tempScore += _num;
	}

	public int GetTempScore()
	{
		return tempScore;
	}

	public void AddTotalScore(int _num)
	{
		PlayerPrefs.SetInt (totalScore, _num + PlayerPrefs.GetInt (totalScore, 0));
	}

	public int GetTotalScore()
	{
		return PlayerPrefs.GetInt (totalScore, 0);
	}

	public int GetSingleHighScore()
	{
		return PlayerPrefs.GetInt (singleHighScore, 0);
	}

	public void SetSingleHighScore(int _num)
	{
		PlayerPrefs.SetInt (singleHighScore, _num);
	}
}
