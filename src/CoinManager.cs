/*
 * Keeps the coin total in PlayerPrefs under one key, shared through a static instance that Awake
 * sets.
 */
using UnityEngine;

public class CoinManager : MonoBehaviour {

	public static CoinManager instance;

	string coin = "_Coin_Num";

	void Awake()
	{
		instance = this;
	}

	public int GetCurrentCoin()
	{
		return PlayerPrefs.GetInt (coin, 0);
	}

	public void SetCurrentCoin(int _num)
	{
		PlayerPrefs.SetInt (coin, _num);
	}


	public void AddCurrentCoin(int _num)
	{
		// Adds to the stored total, so a negative _num lowers it. A missing key counts as zero.
		PlayerPrefs.SetInt (coin,_num + GetCurrentCoin());
	}


	public void ReduceCurrentCoin(int _num)
	{
		PlayerPrefs.SetInt (coin,GetCurrentCoin() - _num);
	}
}
