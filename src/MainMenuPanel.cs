/*
 * Pauses the game state on load and switches it to Game_Open_CG when start is clicked.
 */
using UnityEngine;


public class MainMenuPanel : MonoBehaviour {

    void Awake()
    {
        CommonDefine.CurrentGameState = Game_State.Game_Pause;
    }
	public void OnStartClick()
    {
        CommonDefine.CurrentGameState = Game_State.Game_Open_CG;
    }
}
