/*
 * Draws a number string as a row of digit Images. init picks one sprite per character through a
 * format pattern and clones the first Image when the pool runs short. It hides unused Images, lays
 * the rest out left to right around an anchor and plays a punch-scale tween. width and height
 * report the laid-out size.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class ImageNum : MonoBehaviour
{
	public List<Image> m_listSprite;
	public Vector2 m_anchor;
	public string m_stringName;
	public float m_offsetWidth;
	private float _width = 0f;
	private float _height = 0f;
	private Color m_colorOrigin = Color.white;
	private CallBack_Void m_callBack;
	Tweener tweener;
	Tweener tween;

	public void Awake()
	{
		if (m_listSprite.Count > 0)
		{
			m_colorOrigin = m_listSprite[0].color;
		}
	}

	public float width
	{
		get
		{
			return _width;
		}
	}

	public float height
	{
		get
		{
			return _height;
		}
	}

	void initAnichor()
	{
		// Clamping keeps each anchor component in 0..1 before it is used for layout.
		float x = Mathf.Clamp01(m_anchor.x);
		float y = Mathf.Clamp01(m_anchor.y);
		m_anchor.Set(x, y);
	}



	/*===========================分数图片================================= */
	public void init(string number, CallBack_Void callBack = null)
	{
		m_callBack = callBack;

		// With no template Image nothing is drawn, and the stored callback is not called.
		if (m_listSprite.Count <= 0)
		{
			return;
		}
		initAnichor();

		_width = 0f;
		_height = 0f;

		// Ratio of the first Image's rect to its sprite's natural size. It is applied to every
		// digit so all share that scale, e.g. a 60-wide rect showing a 30-wide sprite gives 2.
		float xRatio = m_listSprite[0].rectTransform.sizeDelta.x / m_listSprite[0].preferredWidth;
		float yRatio = m_listSprite[0].rectTransform.sizeDelta.y / m_listSprite[0].preferredHeight;

		for (int i = 0; i < number.Length; ++i)
		{
			if (i >= m_listSprite.Count)
			{
				Image image = Image.Instantiate(m_listSprite[0]);
				image.transform.SetParent(m_listSprite[0].transform.parent);
				image.transform.localScale = m_listSprite[0].transform.localScale;
				image.transform.localRotation = m_listSprite[0].transform.localRotation;
				image.color = m_colorOrigin;

				m_listSprite.Add(image);
			}
			m_listSprite[i].gameObject.SetActive(true);
			// m_stringName is a format string whose {0} receives the character, so each digit
			// picks its own sprite name.
			ImageUtil.SetSprite(m_listSprite[i], string.Format(m_stringName, number[i]));
			m_listSprite[i].rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, m_listSprite[i].preferredWidth * xRatio);
			m_listSprite[i].rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_listSprite[i].preferredHeight * yRatio);
			_width += m_listSprite[i].rectTransform.sizeDelta.x + m_offsetWidth;
			_height = Mathf.Max(m_listSprite[i].rectTransform.sizeDelta.y, _height);
		}

		for (int i = number.Length; i < m_listSprite.Count; ++i)
		{
			m_listSprite[i].gameObject.SetActive(false);
		}

		// With anchor x at 0 the row starts at 0. At 0.5 it is centred, and at 1 it ends at 0,
		// e.g. width 100 and x 0.5 start at -50. Anchor y shifts vertically the same way, and 0.5
		// gives 0.
		float leftPos = -_width * m_anchor.x;
		float topPos = _height * 0.5f - _height * m_anchor.y;

		for (int i = 0; i < number.Length; ++i)
		{
			// Each digit's centre sits half its width plus offset past the running left edge,
			// which then advances by the full width plus offset.
			m_listSprite[i].transform.localPosition = new Vector3(leftPos + (m_listSprite[i].rectTransform.sizeDelta.x + m_offsetWidth) * 0.5f, topPos);
			leftPos += m_listSprite[i].rectTransform.sizeDelta.x + m_offsetWidth;
		}

		if (m_callBack != null)
		{
			m_callBack();
		}

		PunchAnimation();
	}


	void PunchAnimation()
	{
		transform.localScale = Vector3.one;
		// Kills any running punch first, so repeated calls do not stack tweens on the reset scale.
		if(tween!=null)
			tween.Kill(false);
		tween = transform.DOPunchScale(Vector3.one*0.5f, 0.1f, 10, 1f);
	}


}
