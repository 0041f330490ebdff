/*
 * Plays out one of three bounce sequences, depending on whether the player places the spring item
 * or taps either arrow. Each sequence sets the input mask as a raycast target, hides both arrows,
 * bounces the man, launches the white ball and ends by calling OpenWakeWindow; only the spring
 * path passes true arguments. GetSpring puts the spring item in the bag, which is what lets
 * Btn_SetSpring accept it later.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Mission37 : MissionBase
{
	public Image m_Spring;
	public Image m_LeftArrow;
	public Image m_RightArrow;
	public Image m_ManHited;
	public RectTransform m_WhiteBall;
	public RectTransform m_BlackBall;
	public RectTransform m_ManTrans;

	internal bool m_GetSpring;

	public void GetSpring()
	{
		m_GetSpring = true;
		m_Bag.GetItem(GameDataManager.GetItemInfo("M37Spring"), true);
	}

	public void Btn_SetSpring()
	{
		// Does nothing unless the spring is the selected bag item; otherwise it consumes the item,
		// shows the spring and hides both arrow images.
		if (m_Bag.IsSelect("M37Spring"))
		{
			m_Bag.UseItem(true);
			m_Spring.enabled = UIRoot.Instance.m_InputMask.raycastTarget = true;
			m_LeftArrow.enabled = m_RightArrow.enabled = false;
			// Four yoyo loops of 0.5 s give two down-and-up bounces, two seconds in all, before
			// the chained steps run.
			m_ManTrans.DOAnchorPosY(-135f, 0.5f).SetLoops(4, LoopType.Yoyo).OnComplete(() => 
			{
				m_ManTrans.DOAnchorPosY(-110f, 0.1f).OnComplete(() => 
				{
					m_WhiteBall.DOAnchorPos(new Vector2(0f, 237.5f), 0.25f).OnComplete(() => 
					{
						// Scaling to double size and back over 0.5 s runs alongside the move back
						// toward the man; on arrival, the man and the ball are hidden and the hit
						// image is shown.
						m_WhiteBall.DOScale(new Vector3(2f, 2f, 2f), 0.25f).SetLoops(2, LoopType.Yoyo);
						m_WhiteBall.DOAnchorPos(new Vector2(14f, -53f), 0.5f).OnComplete(() => 
						{
							m_ManTrans.GetComponent<Image>().enabled = m_WhiteBall.GetComponent<Image>().enabled = false;
							m_ManHited.enabled = true;
							OpenWakeWindow(true, true, 1f);
						});
					});
				});
			});
		}
	}

	/// <summary>
	/// After the same bounce, the white ball drifts up for two seconds while the black ball is
	/// knocked aside and hidden.
	/// </summary>
	public void Btn_LeftArrowClick()
	{
		UIRoot.Instance.m_InputMask.raycastTarget = true;
		m_LeftArrow.enabled = m_RightArrow.enabled = false;
		m_ManTrans.DOAnchorPosY(-135f, 0.5f).SetLoops(4, LoopType.Yoyo).OnComplete(() => 
		{
			m_ManTrans.DOAnchorPosY(-110f, 0.1f).OnComplete(() =>
			{
				m_WhiteBall.DOAnchorPos(new Vector2(17f, 237f), 0.25f).OnComplete(() => 
				{
					m_WhiteBall.DOAnchorPos(new Vector2(46f, 335f), 2f);
					m_BlackBall.DOAnchorPos(new Vector2(-175f, 373f), 0.5f).OnComplete(() => 
					{
						m_BlackBall.GetComponent<Image>().enabled = false;
						OpenWakeWindow(false, false, 1f);
					});
				});
			});
		});
	}

	/// <summary>
	/// Mirror of Btn_LeftArrowClick with every x coordinate negated.
	/// </summary>
	public void Btn_RightArrowClick()
	{
		UIRoot.Instance.m_InputMask.raycastTarget = true;
		m_LeftArrow.enabled = m_RightArrow.enabled = false;
		m_ManTrans.DOAnchorPosY(-135f, 0.5f).SetLoops(4, LoopType.Yoyo).OnComplete(() =>
		{
			m_ManTrans.DOAnchorPosY(-110f, 0.1f).OnComplete(() =>
			{
				m_WhiteBall.DOAnchorPos(new Vector2(-17f, 237f), 0.25f).OnComplete(() =>
				{
					m_WhiteBall.DOAnchorPos(new Vector2(-46f, 335f), 2f);
					m_BlackBall.DOAnchorPos(new Vector2(175f, 373f), 0.5f).OnComplete(() =>
					{
						m_BlackBall.GetComponent<Image>().enabled = false;
						OpenWakeWindow(false, false, 1f);
					});
				});
			});
		});
	}
}
