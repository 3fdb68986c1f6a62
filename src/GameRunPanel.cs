/*
 * Drives the in-game HUD: the top coin and best-score labels, the combo counter, the spin-speed
 * needle and swipe count, and the sliding bottom menu and edge widgets. Awake caches the camera,
 * the bottom UI's resting position, the needle's starting angle and the camera rotation, and later
 * tweens offset from these saved values. ShowBottomUIAtBottom and HideBottomUIAll set the shared
 * CommonDefine.CurrentGameState to Game_Start and Game_Run while sliding widgets in or out. Coins
 * picked up in the world fly to the coin label and are credited to the player when they land.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameRunPanel : MonoBehaviour {
    public static GameRunPanel instance;

    public AlertTip alertTip;

    /// <summary>
    /// Seconds the combo number stays visible after the combo count changes.
    /// </summary>
    public float sliderValue = 2f;
    private float currentSliderValue;

    public float comboReduceInterval = 2f;//刷新连击
    private float currentComboReduceInterval;
    /// <summary>
    /// Last seen CommonDefine.ComboNum, compared each frame to detect a change.
    /// </summary>
    private int comboCount;

    public ImageNum imageNum;

    private float moveDistance = 1000f;

    public Text coinNum;
    public Text scoreNum;
    private Camera mainCamera;

    private Player playerMove;

    public Text readyGo;
    public Button maskButton;

    public GameObject bottomUI;
    public GameObject bottomPanel;
    public GameObject propertyPanel;
    public GameObject purchassePlayerPanel;
    public Toggle upgradeProperty;
    public Toggle purchasePlayer;
    private Vector3 bottonUIPos;

    public Text spinSpeed;
    public Transform needle;
    public Text touchCount;
    private float needleRotZ;
    private Quaternion cameraRotation;

    public FingerSlider tutial;
    public GameObject windButton;
    /// <summary>
    /// Coins landed during this run. Init resets it, and the results screen reads it.
    /// </summary>
    public int m_GetCoinNum;
    private bool isBottomUp;
    /// <summary>
    /// Edge widgets that HideUI slides off-screen and ShowUI brings back. While on-screen, each
    /// must sit within 800 units of the parent's center on both axes, or ShowUI will move it.
    /// </summary>
    public Transform[] moveUI;

    protected void Awake()
    {
        instance = this;
        mainCamera = Camera.main;
        bottonUIPos = bottomUI.transform.localPosition;
        needleRotZ = needle.eulerAngles.z;
        cameraRotation = mainCamera.transform.localRotation;
    }
    void Start()
    {
        Init();
    }
    public void Init()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        // An interstitial is requested on every Init, before the round state is reset.
        IOSADManager.ShowVideo(PageID.主界面_插屏, null);
        playerMove = MonsterPointerManager.instance.player.GetComponent<Player>();
        currentSliderValue = sliderValue;
        imageNum.gameObject.SetActive(false);
        RefreshCoinShow();
        RefreshScore();
        ShowBottomUIAtBottom();
        m_GetCoinNum = 0;
    }
    void Update()
    {
        ShowNeedle();
        // A combo of three or more shows its number and restarts the timer. This happens only on
        // the frame the count changes, so a steady combo fades out after sliderValue seconds.
        if (CommonDefine.ComboNum >= 3 && comboCount != CommonDefine.ComboNum)
        {
            currentSliderValue = sliderValue;
            imageNum.gameObject.SetActive(true);
            imageNum.init(CommonDefine.ComboNum.ToString(), null);
            
        }
        if (CommonDefine.ComboNum != comboCount)
        {
            comboCount = CommonDefine.ComboNum;
        }

        // The timer clamps at zero, which keeps the number hidden until the next combo change.
        currentSliderValue -= Time.deltaTime;
        if (currentSliderValue <= 0)
        {
            currentSliderValue = 0;
            imageNum.gameObject.SetActive(false);
        }
    }

    #region 顶部UI  
    /// <summary>
    /// 收到金币时，产生的图片飞往顶部UI
    /// </summary>
    /// <param name="_targetPos">生成怪物的位置</param>
    public void DropCoinAnimation(Vector3 _targetPos)
    {
        Vector3 _targetPoint = mainCamera.WorldToScreenPoint(_targetPos);
        GameObject _prefabObj = UResourceManager.Spawn("Drop", "CoinImage");
        // Returns without animating when the pool hands out no coin image.
        if (_prefabObj == null) return;
        Transform tempCoinImage = _prefabObj.transform;
        tempCoinImage.parent = coinNum.transform;
        tempCoinImage.localScale = Vector3.one;

        //修正屏幕适配带来的偏移影响
        _targetPoint.x *= 720f / Screen.width;
        _targetPoint.y *= 1280f / Screen.height;

        // Example on a 1080x1920 screen: the center pixel (540, 960) is rescaled to (360, 640).
        // _ratio is 1.5 and half the scaled width is 360, so the local position becomes (0, 0).
        float _ratio = Screen.height / 1280f;
        Vector3 _curPoint = new Vector2(_targetPoint.x - (Screen.width / _ratio) * 0.5f, _targetPoint.y - 640);
        tempCoinImage.localPosition = _curPoint;

        // When the coin lands, it counts toward this run, credits one coin through the player, and
        // returns the image to the pool.
        tempCoinImage.DOLocalMove(coinNum.transform.localPosition, 1f, false).SetEase(Ease.InBack).OnComplete(delegate ()
        {
            m_GetCoinNum++;
            playerMove.ApplyGetCoin(1);
            UResourceManager.ReSpawn(tempCoinImage.gameObject);
        });
    }
    public void RefreshCoinShow()
    {
        coinNum.text = string.Empty+CoinManager.instance.GetCurrentCoin();
    }
    public void RefreshScore()
    {
        scoreNum.text = string.Empty+ScoreManager.instance.GetSingleHighScore();
    }
    #endregion

    #region property button
    public void OnUpgradePropertyClick()
    {
        ShowBottomUI();
        // Only one of the two bottom panels is shown at a time, chosen by whichever toggle is on.
        if (upgradeProperty.isOn)
        {
            propertyPanel.SetActive(true);
            purchassePlayerPanel.SetActive(false);
        }
    }
    public void OnPurchasePlayerClick()
    {
        ShowBottomUI();
        if (purchasePlayer.isOn)
        {
            propertyPanel.SetActive(false);
            purchassePlayerPanel.SetActive(true);
        }    
    }
    public void HideBottomUI()
    {
        // The isBottomUp flag makes repeated hide or show calls harmless. The panel and mask are
        // deactivated only after the 0.3 s mask fade ends.
        if (isBottomUp)
        {
            isBottomUp = false;
            this.bottomUI.transform.DOLocalMoveY(bottonUIPos.y, 0.3f, false);
            maskButton.GetComponent<Image>().DOColor(new Color32(0, 0, 0, 0), 0.3f).OnComplete(delegate () 
            {
                bottomPanel.SetActive(false);
                maskButton.gameObject.SetActive(false);
            });
        }
    }
    public void ShowBottomUI()
    {
        if (!isBottomUp)
        {
            isBottomUp = true;
            bottomPanel.SetActive(true);
            // Raises the menu 450 units above its saved resting position while the click-blocking
            // mask fades to alpha 150 of 255.
            bottomUI.transform.DOLocalMoveY(bottonUIPos.y + 450, 0.3f, false);
            maskButton.gameObject.SetActive(true);
            maskButton.GetComponent<Image>().DOColor(new Color32(0, 0, 0, 150), 0.3f);
        }     
    }

    public void ShowBottomUIAtBottom()
    {
        ShowUI();
        windButton.SetActive(false);
        tutial.Init();
        tutial.gameObject.SetActive(true);
        touchCount.gameObject.SetActive(false);
        bottomPanel.SetActive(false);
        // The state switches to Game_Start only after the 0.3 s slide finishes.
        bottomUI.transform.DOLocalMoveY(bottonUIPos.y, 0.3f, false).OnComplete(delegate ()
        {
            CommonDefine.CurrentGameState = Game_State.Game_Start;
        });
    }

    public void HideBottomUIAll()
    {
        HideUI();
        windButton.SetActive(true);
        tutial.gameObject.SetActive(false);
        touchCount.gameObject.SetActive(true);
        // Drops the bottom UI 800 units below its resting position, out of view, and enters
        // Game_Run at once.
        bottomUI.transform.DOLocalMoveY(bottonUIPos.y-800, 0.3f, false);
        CommonDefine.CurrentGameState = Game_State.Game_Run;
    }
    public void ShowNeedle()
    {
        // Called every frame from Update. spinRatio scales a 210-degree sweep, so a ratio of 0.5
        // turns the needle 105 degrees below its starting angle.
        needle.transform.eulerAngles = new Vector3(0, 0, needleRotZ - playerMove.spinRatio * 210f);
        spinSpeed.text = string.Format("{0:0}/min", playerMove.currentSpinSpeed);
        touchCount.text = "SWIPES LEFT:" + playerMove.touchCount;
    }
    /// <summary>
    /// Each widget leaves by moveDistance along the axis on which it is farther from the center,
    /// toward that side. Example: at (-300, 500) the y distance is larger and y is positive, so the
    /// widget moves to (-300, 1500). Each call offsets from the current position, so calls should
    /// alternate with ShowUI.
    /// </summary>
    public void HideUI()
    {
        for (int i = 0; i < moveUI.Length; i++)
        {
            Transform item = moveUI[i];
            
            if (item.localPosition.x <=0)
            {
                if (item.localPosition.y <=0)
                {
                    if(item.localPosition.x < item.localPosition.y)
                        item.DOLocalMoveX(item.localPosition.x - moveDistance, 0.5f, false);
                    else
                        item.DOLocalMoveY(item.localPosition.y - moveDistance, 0.5f, false);
                }
                else
                {
                    if (Mathf.Abs(item.localPosition.x) > item.localPosition.y)
                    {
                        item.DOLocalMoveX(item.localPosition.x - moveDistance, 0.5f, false);
                    }
                    else
                    {
                        item.DOLocalMoveY(item.localPosition.y + moveDistance, 0.5f, false);
                    }
                }
            }else if(item.localPosition.x > 0)
            {
                if (item.localPosition.y <= 0)
                {
                    if (item.localPosition.x > Mathf.Abs(item.localPosition.y))
                    {
                        item.DOLocalMoveX(item.localPosition.x + moveDistance, 0.5f, false);
                    }
                    else
                    {
                        item.DOLocalMoveY(item.localPosition.y - moveDistance, 0.5f, false);
                    }
                }
                else
                {
                    if (item.localPosition.x > item.localPosition.y)
                    {
                        item.DOLocalMoveX(item.localPosition.x + moveDistance, 0.5f, false);
                    }
                    else
                    {
                        item.DOLocalMoveY(item.localPosition.y + moveDistance, 0.5f, false);
                    }
                }
            }
           
        }
    }
    /// <summary>
    /// Brings back only widgets more than 800 units out, checking x first and then y. For example,
    /// (-300, 1500) returns to (-300, 500), and widgets already on-screen are left alone.
    /// </summary>
    public void ShowUI()
    {
        for (int i = 0; i < moveUI.Length; i++)
        {
            Transform item = moveUI[i];
            if (Mathf.Abs(item.localPosition.x) > 800)
            {
                if (item.localPosition.x > 0)
                {
                    item.DOLocalMoveX(item.localPosition.x - moveDistance, 0.5f, false);
                }
                else
                {
                    item.DOLocalMoveX(item.localPosition.x + moveDistance, 0.5f, false);
                }
            }
            else if (Mathf.Abs(item.localPosition.y) > 800)
            {
                if (item.localPosition.y > 0)
                {
                    item.DOLocalMoveY(item.localPosition.y - moveDistance, 0.5f, false);
                }
                else
                {
                    item.DOLocalMoveY(item.localPosition.y + moveDistance, 0.5f, false);
                }
            }
        }
    }
    #endregion

    Tween tween;
    public void ShakeCamera()
    {
        // Killing the running shake and restoring the rotation saved in Awake keeps overlapping
        // shakes from leaving the camera tilted.
        if(tween!=null)
        {
            tween.Kill(false);
            mainCamera.transform.localRotation = cameraRotation;
        }
        tween = mainCamera.DOShakeRotation(0.2f, Vector3.one * 2f, 10, 90);
    }

    public void WatchVideo()
    {
        IOSADManager.ShowVideo(PageID.主界面_视频, RewardADVideo);
    }

    public void ShowVideo(PageID _id)
    {
        IOSADManager.ShowVideo(_id, RewardADVideo);
    }
    /// <summary>
    /// Reward for any completed video started from this panel: 200 coins, a tip and a refreshed
    /// coin label.
    /// </summary>
    void RewardADVideo()
    {
        alertTip.Init(string.Format("Congratuations!\nYou get {0} coins reward", 200));
        CoinManager.instance.AddCurrentCoin(200);
        RefreshCoinShow();
    }
    #region 退出游戏
    public void OnClose()
    {
        Application.Quit();
    }
    #endregion
}
