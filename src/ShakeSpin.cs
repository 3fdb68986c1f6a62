/*
 * Spins the object from a device shake or from taps: a large enough frame-to-frame jump in
 * accelerometer y, or each OnClick, sets a speed that then drops by one per frame while the object
 * turns about its up axis at that many degrees per second. The same speed drives the spin sound's
 * pitch and the width and lifetime of the trail renderers under spinEffect.
 */
using UnityEngine;

/// <summary>
/// 摇动Spin,在电脑端为点击
/// </summary>
public class ShakeSpin : MonoBehaviour
{
    public UnityEngine.UI.Text text;

    public UnityEngine.UI.Text testtext;

    public UnityEngine.UI.Text words;

    private float old_y;//更新y轴上的速度

    private float new_y;//更新过的y轴上的速度

    private float d_y;//old_y,new_y之间的差值

    private float currentSpinSpeed = 0.0f;

    public Transform spinEffect;//旋转效果

    private bool isMusic = false;//是否开启过音效

    private void Awake()
    {
        // Needs MusicManager.instance set already, so MusicManager's Awake must run before this
        // one.
        MusicManager.instance.PlaySpinSound();
    }

    void Update()
    {
        new_y = Input.acceleration.y;
        d_y = new_y - old_y;
        old_y = new_y;
        if (d_y < 0)
            testtext.text = "变化值:" + d_y;
        if (Mathf.Abs(d_y) > 1.7f)
        {
            // A jump of -2 in one frame gives 1000, which replaces the current speed instead of
            // adding to it.
            currentSpinSpeed = Mathf.Abs(d_y) * 500f;
            Handheld.Vibrate();
        }
        if (currentSpinSpeed > 0f)
        {
            text.text = "当前速度:" + currentSpinSpeed;
            SetAudioPit(currentSpinSpeed / 1000f);
            // At 1000 the trail lasts 60/1000 = 0.06 s and ends 0.25 wide, both within their
            // clamps.
            ShowSpinEffect(60f / currentSpinSpeed, currentSpinSpeed / 4000f);
            // The drop is per frame, not per second, so a speed of 2000 takes 2000 frames to run
            // out whatever the frame rate.
            currentSpinSpeed -= 1f;
            transform.Rotate(Vector3.up * Time.deltaTime * currentSpinSpeed);
        }
    }

    public void OnClick()
    {
        currentSpinSpeed += 500f;
        if (currentSpinSpeed >= 2000f)
        {
            currentSpinSpeed = 2000f;
        }
        if (isMusic == false)
            isMusic = true;
    }

    #region effect
    /// <summary>
    /// 设置音效
    /// </summary>
    /// <param name="_value"></param>
    private void SetAudioPit(float _value)
    {
        MusicManager.instance.SetSoundTimes(_value);
    }

    /// <summary>
    /// 显示特效
    /// </summary>
    /// <param name="_time"></param>
    /// <param name="_startLength"></param>
    private void ShowSpinEffect(float _time, float _startLength)
    {
        if (spinEffect.childCount > 0)
        {
            // Every child must carry a TrailRenderer, or the width write fails on null.
            for (int i = 0; i < spinEffect.childCount; i++)
            {
                TrailRenderer _trailRenderer = GetTrailRenderer(spinEffect.GetChild(i));
                _trailRenderer.endWidth = Mathf.Clamp(_startLength, 0.05f, 0.5f);
                _trailRenderer.time = Mathf.Clamp(_time, 0.03f, 0.1f);
            }
        }
    }

    private TrailRenderer GetTrailRenderer(Transform _trans)
    {
        return _trans.GetComponent<TrailRenderer>();
    }

    #endregion
}
