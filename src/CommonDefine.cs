/*
 * Holds a static combo count and game state shared by every caller. The state starts at
 * Game_Open_CG.
 */
using UnityEngine;

public class CommonDefine {

	static int comboNum = 0;

	public static int ComboNum
	{
		set{comboNum = value;}
		get{return comboNum;}
	}

	static Game_State currentGameState = Game_State.Game_Open_CG;

	public static Game_State CurrentGameState
	{
		set{currentGameState = value;}
		get{return currentGameState;}
	}
}
