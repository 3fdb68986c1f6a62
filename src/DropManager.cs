/*
 * A singleton, set in Awake, that drops coins. Each coin plays a drop sound and starts a UI coin
 * animation. The animation sits at an x and z offset from the point, picked by
 * Extension.GetRandomFromNotContinueNum.
 */
using UnityEngine;

public class DropManager : MonoBehaviour {

	public static DropManager instance;

	
	void Awake(){
		instance = this;
	}
	/// <summary>
	/// 生成金币
	/// </summary>
	/// <param name="_num">Number.</param>
	public void SpawnCoins(int _num,Vector3 _position){

		// A _num of zero or less drops nothing.
		for (int i = 0; i < _num; i++) {

			MusicManager.instance.PlayGameSound ("DropCoin", false, 0);
			Vector3 dropPos = new Vector3 (_position.x+Extension.GetRandomFromNotContinueNum(-2f,-1f,1f,2f),_position.y,_position.z+Extension.GetRandomFromNotContinueNum(-2f,-1f,1f,2f));
			GameRunPanel.instance.DropCoinAnimation(dropPos);
		}
	}
}
