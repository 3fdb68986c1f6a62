/*
 * Drives the game screens from the shared state in CommonDefine. Update dispatches on
 * CurrentGameState each frame. Game_Over_CG waits one second and then switches to Game_Over, which
 * shows the game-over panel once. Awake sets the static instance, starts the SDK and, on first
 * launch, unlocks and equips player 0. Start waits for UResourceManager loading before it
 * initialises the player. InitGameState resets the state, monsters, score, run panel and player
 * for a new round.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CommLib;



public class GameController : MonoBehaviour {

	public static GameController instance;

	bool isGameOver = false;
	public GameObject gameRunPanel;
	public GameObject gameOverPanel;
	public GameObject mainMenuPanel;

	Player player;
	bool gameStartState = false;

	float gameCGDuration = 1f;

	void Awake()
	{
		instance = this;

		GMGSDK.Init (new SDKCallbackImpl ());

		// The FirstInGame flag is saved at once, so this unlock runs only on the first launch of a
		// saved profile.
		if (PlayerPrefs.GetInt("FirstInGame",0) == 0)
		{
			PlayerPrefs.SetInt("FirstInGame",1);
			PlayerInfo info = PlayerInfoManager.instance.GetPlayerInfoByID(0);
			info.IsUnlock = true;
			info.IsEquiped = true;
		}

	}

	void Start()
	{
		player = MonsterPointerManager.instance.player.GetComponent<Player> ();

        UResourceManager.StartLoad(null, InitPlayer, true);
	}

    public void InitPlayer()
    {
        player.Init();
    }


	void Update()
	{
		GameStateLogic ();
	}


	void GameStateLogic()
	{
		switch (CommonDefine.CurrentGameState) 
		{
		case Game_State.Game_Over:
			GameOverLogic ();
			break;
		case Game_State.Game_Pause:
			GamePauseLogic ();
			break;
		case Game_State.Game_Run:
			GameRunLogic ();
			break;
		case Game_State.Game_Over_CG:
			GameOverCGLogic ();
			break;
		case Game_State.Game_Open_CG:

			break;
		}
	}


	void GameStartLogic()
	{
		if (!gameStartState) 
		{
			gameStartState = true;
			mainMenuPanel.SetActive (true);
			gameOverPanel.SetActive (false);

		}
	}


	void GameOverCGLogic()
	{
		// Counts down from 1 second. The timer and isGameOver are reset before the switch, so the
		// next game over shows the panel again.
		gameCGDuration-=Time.deltaTime;
		if (gameCGDuration <= 0) 
		{
			isGameOver = false;
			gameCGDuration = 1f;
			CommonDefine.CurrentGameState = Game_State.Game_Over;
		}	
	}

	void GameOverLogic()
	{
		// isGameOver lets the panel switch run once per Game_Over instead of every frame.
		if (!isGameOver) {
			isGameOver = true;

			gameOverPanel.SetActive (true);
			gameRunPanel.SetActive (false);
			GameOverPanel.instance.InitGame ();
		}
	}

	void GamePauseLogic()
	{

	}


	void GameRunLogic()
	{

	}


	public void ShowMenuPanel()
	{
		gameRunPanel.SetActive (true);
	}


	public void CoinShow()
	{
		GameRunPanel.instance.RefreshCoinShow ();
	}

	public void InitGameState()
	{
		CommonDefine.CurrentGameState = Game_State.Game_Open_CG;

		MonsterPointerManager.instance.ClearMonsterList ();
		ScoreManager.instance.ResetTempScore ();
		GameRunPanel.instance.Init ();
		player.Init ();

	}

	public void RefreshScore()
	{
		GameRunPanel.instance.RefreshScore ();
	}


	public void HideGamePanelUI()
	{
		//背景音乐
		MusicManager.instance.PlayBgMusic("BGM",true,true);

		//开屏音乐
		MusicManager.instance.PlayOpenSound("OpenMusic",false);

		GameRunPanel.instance.HideBottomUIAll ();
	}

	public void ShakeCamera()
	{
		GameRunPanel.instance.ShakeCamera ();
	}

}
