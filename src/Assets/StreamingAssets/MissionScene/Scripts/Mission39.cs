/*
 * Offers three ways to end the scene. Holding a press inside a small area of the background for
 * one second runs Timer. Tapping the top once tilts and wobbles it, and a second tap ends the
 * scene. Tapping the background spins it once. Every path calls OpenWakeWindow, and only the held
 * press passes true arguments.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class Mission39 : MissionBase
{
	public PlayFrameBySprites m_Anim;
	public RectTransform m_BgTrans;
	public RectTransform m_TopTrans;

	private int m_ClickTimes;
	private float m_DownTime;
	
	private void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			Vector2 localPoint;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(m_BgTrans, Input.mousePosition, Camera.main, out localPoint);
			// The hit box is in m_BgTrans local space, x between -70 and 70 and y between 34 and
			// 200; releasing before one second stops Timer through StopAllCoroutines.
			if (localPoint.x > -70f && localPoint.x < 70f && localPoint.y > 34f && localPoint.y < 200f)
			{
				StartCoroutine(Timer());
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			StopAllCoroutines();
		}
	}

	public void Btn_TopClick()
	{
		m_ClickTimes++;
		if (m_ClickTimes == 1)
		{
			m_TopTrans.rotation = Quaternion.Euler(0f, 0f, -20f);
			// Wobbles by up to 5 degrees over five seconds, and the wobble runs twice.
			m_TopTrans.DOShakeRotation(5f, new Vector3(0f, 0f, 5f), 1, 90f, true).SetLoops(2, LoopType.Restart);
		}
		else
		{
			UIRoot.Instance.m_InputMask.raycastTarget = true;
			m_TopTrans.DOKill();
			m_TopTrans.rotation = Quaternion.identity;
			OpenWakeWindow(false, false, 1f);
		}
	}

	public void Btn_BgClick()
	{
		UIRoot.Instance.m_InputMask.raycastTarget = true;
		m_BgTrans.DORotate(new Vector3(0f, 0f, -360f), 0.5f, RotateMode.FastBeyond360).OnComplete(() => 
		{
			OpenWakeWindow(false, false, 1f);
		});
	}

	private IEnumerator Timer()
	{
		yield return new WaitForSeconds(1f);
		UIRoot.Instance.m_InputMask.raycastTarget = true;
		// OpenWakeWindow is called as soon as the shake ends, while the settle to 45 degrees and
		// the animation stop follow a quarter second later.
		m_TopTrans.DOShakeRotation(1f, new Vector3(0f, 0f, 45f), 10, 90f, true).OnComplete(() => 
		{
			m_TopTrans.DORotate(new Vector3(0f, 0f, 45f), 0.25f).OnComplete(() =>
			{
				m_Anim.Stop();
			});
			OpenWakeWindow(true, true, 1f);
		});
	}
	
}
