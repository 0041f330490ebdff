/*
 * Runs a fall scene driven by one linear tween on m_MoveTrans toward y -2200. m_Tweener holds the
 * current tween, so each phase change can kill it and start a new one. The first press that hits
 * no UI starts the fall. m_Step tracks the parachute phases: Btn_ManClick advances it, and Update
 * advances it on its own when the faller passes a height threshold. Finish cuts the second
 * parachute and lets the man fall to the call with true arguments; any other tween reaching -2200
 * calls OpenWakeWindow with false arguments.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Mission38 : MissionBase
{
	public Image m_ManNormal;
	public Image m_ManParachute;
	public Image m_Parachute1;
	public Image m_Parachute2;
	public Image m_Parachute3;
	public Image m_Knife;
	public RectTransform m_MoveTrans;
	public RectTransform[] m_Clounds;

	private bool m_Started;
	internal int m_Step;
	private Tweener m_Tweener;

	private void Start()
	{
		// Each cloud loops up to y 824 forever, with a whole-second duration of 3 to 9 and a start
		// delay of 0 to 4, because Random.Range with int arguments excludes the upper bound.
		for (int i = 0; i < m_Clounds.Length; i++)
		{
			m_Clounds[i].DOAnchorPosY(824f, Random.Range(3, 10)).SetDelay(Random.Range(0, 5)).SetLoops(-1);
		}
	}
	
	private void Update()
	{
		if (m_Started)
		{
			if (m_Step == 0)
			{
				// In step 0, passing y -900 opens the first parachute as the first Btn_ManClick
				// would.
				if (m_MoveTrans.anchoredPosition.y < -900f)
				{
					m_Step++;
					m_ManNormal.enabled = false;
					m_ManParachute.enabled = m_Parachute1.enabled = true;
					m_Tweener.Kill();
					// Duration is the remaining distance at 100 units per second: at y -1000,
					// (2200 - 1000) / 100 gives 12 seconds.
					m_Tweener = m_MoveTrans.DOAnchorPosY(-2200f, ((2200f + m_MoveTrans.anchoredPosition.y) / 100f)).SetEase(Ease.Linear).OnComplete(() =>
					{
						OpenWakeWindow(false, false, 0f);
					});
				}
			}
			else if (m_Step == 2)
			{
				// Once the first parachute has been dropped, passing y -1300 opens the second one,
				// matching step 3 of Btn_ManClick.
				if (m_MoveTrans.anchoredPosition.y < -1300f)
				{
					m_Step++;
					m_ManNormal.enabled = false;
					m_ManParachute.enabled = m_Parachute2.enabled = true;
					m_Parachute2.raycastTarget = true;
					m_Parachute3.enabled = true;
					m_Tweener.Kill();
					m_Tweener = m_MoveTrans.DOAnchorPosY(-2200f, ((2200f + m_MoveTrans.anchoredPosition.y) / 100f)).SetEase(Ease.Linear).OnComplete(() =>
					{
						OpenWakeWindow(false, false, 0f);
					});
				}
			}
		}
		else
		{
			if (Input.GetMouseButton(0))
			{
				PointerEventData eventData = new PointerEventData(EventSystem.current);
				eventData.position = Input.mousePosition;
				List<RaycastResult> results = new List<RaycastResult>();
				UIRoot.Instance.m_GraphicRaycast.Raycast(eventData, results);
				if (results.Count > 0)
				{
					return;
				}
				m_Started = true;

				m_Tweener = m_MoveTrans.DOAnchorPosY(-2200, 7.3f).SetEase(Ease.Linear).OnComplete(() => 
				{
					OpenWakeWindow(false, false, 0f);
				});
			}
		}
	}

	public void Btn_ManClick()
	{
		// Each click advances one phase; clicks after step 3 only raise m_Step, which also moves
		// it past the values Update checks.
		m_Step++;
		if (m_Step == 1)
		{
			m_ManNormal.enabled = false;
			m_ManParachute.enabled = m_Parachute1.enabled = true;
			m_Tweener.Kill();
			m_Tweener = m_MoveTrans.DOAnchorPosY(-2200f, ((2200f + m_MoveTrans.anchoredPosition.y) / 100f)).SetEase(Ease.Linear).OnComplete(() =>
			{
				OpenWakeWindow(false, false, 0f);
			});
		}
		else if (m_Step == 2)
		{
			m_ManNormal.enabled = true;
			m_ManParachute.enabled = false;
			// Reparenting with worldPositionStays keeps the dropped parachute in place on screen
			// while the faller moves on; it then floats up to y 1100.
			m_Parachute1.rectTransform.SetParent(m_MoveTrans.parent, true);
			m_Parachute1.rectTransform.DOAnchorPosY(1100f, 2f);
			m_Tweener.Kill();
			// With no parachute, the fall speeds up to 300 units per second.
			m_Tweener = m_MoveTrans.DOAnchorPosY(-2200f, ((2200f + m_MoveTrans.anchoredPosition.y) / 300f)).SetEase(Ease.Linear).OnComplete(() =>
			{
				OpenWakeWindow(false, false, 0f);
			});
		}
		else if (m_Step == 3)
		{
			m_ManNormal.enabled = false;
			m_ManParachute.enabled = m_Parachute2.enabled = true;
			m_Parachute2.raycastTarget = true;
			m_Parachute3.enabled = true;
			m_Tweener.Kill();
			m_Tweener = m_MoveTrans.DOAnchorPosY(-2200f, ((2200f + m_MoveTrans.anchoredPosition.y) / 100f)).SetEase(Ease.Linear).OnComplete(() =>
			{
				OpenWakeWindow(false, false, 0f);
			});
		}
	}

	public void Finish()
	{
		// Shows the knife for 0.1 s, then cuts the second parachute the same way step 2 drops the
		// first and lets the man fall at 300 units per second.
		UIRoot.Instance.m_InputMask.raycastTarget = true;
		m_Knife.enabled = true;
		CoroutineManager.Instance.DelayStart(0.1f, () =>
		{
			m_ManNormal.enabled = true;
			m_Knife.enabled = m_ManParachute.enabled = false;
			m_Parachute2.rectTransform.SetParent(m_MoveTrans.parent, true);
			m_Parachute2.rectTransform.DOAnchorPosY(1100f, 2f);
			m_Tweener.Kill();
			m_MoveTrans.DOAnchorPosY(-2200f, ((2200f + m_MoveTrans.anchoredPosition.y) / 300f)).SetEase(Ease.Linear).OnComplete(() =>
			{
				OpenWakeWindow(true, true, 0f);
			});
		});
	}

	/// <summary>
	/// Opens the first parachute after three seconds as step 1 does, but leaves m_Step unchanged.
	/// </summary>
	private IEnumerator Timer()
	{
		yield return new WaitForSeconds(3f);
		m_ManNormal.enabled = false;
		m_ManParachute.enabled = m_Parachute1.enabled = true;
		m_Tweener.Kill();
		m_Tweener = m_MoveTrans.DOAnchorPosY(-2200f, ((2200f + m_MoveTrans.anchoredPosition.y) / 100f)).SetEase(Ease.Linear).OnComplete(() =>
		{
			OpenWakeWindow(false, false, 0f);
		});
	}
	
}
