/*
 * Plays the end-of-round results screen. InitGame starts a coroutine that hides the buttons,
 * zeroes the labels, shows an interstitial about half the time and waits one second.
 * RefreshCoinText then adds the round score to the total and runs a chain of DOTween callbacks: it
 * pops the total, marks a new best, pops the coin count, and finally grows the close and reward
 * buttons one after another. The reward button's video callback adds 200 coins and refreshes the
 * coin label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameOverPanel : MonoBehaviour {
    public static GameOverPanel instance;
    public AlertTip alertTip;

    public Text scoreText;//本次分数
    public Button closeButon;
    public Transform rewardButton;
    public Text coinText;//累计金币
    public Text totalScoreText;//累计分数
    public Transform newBest;
    public Text textRewardCoin;
    protected void Awake()
    {
        instance = this;
    }
    public void InitGame()
    {
        StartCoroutine(Init());
    }
    /// <summary>
    /// The buttons start at scale zero, so they stay hidden and can't be clicked until the tween
    /// chain scales them up at its end.
    /// </summary>
    IEnumerator Init()
    {
        closeButon.transform.localScale = Vector3.zero;
        rewardButton.localScale = Vector3.zero;
        newBest.localScale = Vector3.zero;

        scoreText.text = "0";
        totalScoreText.text = "0";
        coinText.text = "0";
        if (Random.Range(0f, 1f) <= 0.5f) IOSADManager.ShowVideo(PageID.结算界面_插屏, null);
        yield return new WaitForSeconds(1f);
        RefreshCoinText();
    }
    void RefreshCoinText()
    {
        // Adds this round's score to the running total on every call, so InitGame should run only
        // once per finished round.
        int num = ScoreManager.instance.GetTempScore();
        ScoreManager.instance.AddTotalScore(num);
        scoreText.text = num.ToString();
        totalScoreText.text = ScoreManager.instance.GetTotalScore().ToString();
        // Each pop grows a label to three times its size in 0.05 s and springs back over 0.45 s.
        // Each step starts only in the OnComplete of the one before, so the whole chain takes
        // about 2 s after the one-second wait.
        totalScoreText.transform.DOScale(Vector3.one * 3f,0.05f).OnComplete(
            delegate ()
            {
                totalScoreText.transform.DOScale(Vector3.one, 0.45f).SetEase(Ease.OutElastic).OnComplete(
                    delegate ()
                    {
                        // The new-best badge appears only when this round's score beats the stored
                        // single high score, which is then raised to match it.
                        if (ScoreManager.instance.GetTempScore() > ScoreManager.instance.GetSingleHighScore())
                        {
                            ScoreManager.instance.SetSingleHighScore(ScoreManager.instance.GetTempScore());
                            this.newBest.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutElastic);
                        }
                        coinText.text =  CoinManager.instance.GetCurrentCoin().ToString();
                        coinText.transform.DOScale(Vector3.one * 3f, 0.05f).OnComplete(
                            delegate ()
                            {
                                coinText.transform.DOScale(Vector3.one, 0.45f).SetEase(Ease.OutElastic).OnComplete(
                                delegate ()
                                {
                                    // Shows the coins landed during the run. GameRunPanel counts
                                    // them and resets the count in its Init.
                                    textRewardCoin.text ="+"+ GameRunPanel.instance.m_GetCoinNum;
                                    closeButon.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutElastic).OnComplete(
                                        delegate ()
                                        {
                                            rewardButton.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutElastic); ;
                                        }
                                        );
                                    });
                            });
                    }
                    );
            }
            );
    }
    public void RefreshCoinShow()
    {
        coinText.text = CoinManager.instance.GetCurrentCoin().ToString();
    }
    public void OnAgainClick()
    {
        this.gameObject.SetActive(false);
        GameController.instance.InitGameState();
    }
    public void OnRewardClick()
    {
        IOSADManager.ShowVideo(PageID.结算界面_视频, RewardADVideo);
    }
    public void RewardADVideo()
    {
        alertTip.Init(string.Format("Congratuations!\nYou get {0} coins reward", 200));
        CoinManager.instance.AddCurrentCoin(200);
        RefreshCoinShow();
    }
}
