/*
 * Runs a tilt-controlled scene: the first screen press that hits no UI graphic starts a
 * five-second walk of the man to x 550, and after that Update reads the accelerometer every frame.
 * Btn_ManClick toggles m_ManDown. While the man is down, shakes count toward the falling outcome.
 * While he is upright, a strong sideways tilt or four vertical shakes end the scene early. Each
 * early outcome sets m_Finish and kills the walk tween so its completion callback does not fire,
 * and Update then returns at once.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Mission36 : MissionBase
{
	public Image m_ManUpImage;
	public Image m_BalanceImage;
	public Image m_ManCrawlImage;
	public Image m_ManDieImage;
	public RectTransform m_ManMoveTrans;
	public RectTransform m_RopeTrans;

	private bool m_Started;
	/// <summary>
	/// Last accelerometer reading counted as a swing while down; the x and y branches share it, so
	/// a swing on one axis can set up a count on the other.
	/// </summary>
	private float m_LastDownMoveDir;
	private int m_DownMoveTimes;
	private float m_LastUpMoveDir;
	private int m_UpMoveTimes;
	private bool m_ManDown;
	private bool m_Finish;

	private void Update()
	{
		if (m_Finish)
		{
			return;
		}

		if (m_Started)
		{
			float axisX = Mathf.Abs(Input.acceleration.x);
			float axisY = Mathf.Abs(Input.acceleration.y);
			if (m_ManDown)
			{
				if (axisY > axisX)
				{
					// A swing counts only when the dominant-axis reading passes ±0.5 and the last
					// counted value was on the other side or zero; e.g. y 0.6 counts (last 0), a
					// following 0.7 returns without counting, then -0.6 counts again.
					if (Input.acceleration.y > 0.5f && m_LastDownMoveDir <= 0f)
					{
						m_DownMoveTimes++;
					}
					else if (Input.acceleration.y < -0.5f && m_LastDownMoveDir >= 0f)
					{
						m_DownMoveTimes++;
					}
					else
					{
						return;
					}

					m_LastDownMoveDir = Input.acceleration.y;
				}
				else
				{
					if (Input.acceleration.x > 0.5f && m_LastDownMoveDir <= 0f)
					{
						m_DownMoveTimes++;
					}
					else if (Input.acceleration.x < -0.5f && m_LastDownMoveDir >= 0f)
					{
						m_DownMoveTimes++;
					}
					else
					{
						return;
					}

					m_LastDownMoveDir = Input.acceleration.x;
				}

				// Four counted swings while down end the scene: the die image drops 900 units over
				// one second.
				if (m_DownMoveTimes >= 4)
				{
					m_BalanceImage.enabled = m_ManUpImage.enabled = false;
					m_Finish = m_ManDieImage.enabled = true;
					m_ManMoveTrans.DOKill();
					m_ManDieImage.rectTransform.DOAnchorPosY(-900f, 1f);
					OpenWakeWindow(true, true, 1f);
				}
			}
			else
			{
				if (axisX > axisY)
				{
					// A sideways tilt above 0.75 ends the scene at once; a leftward tilt mirrors
					// the crawl image horizontally and rotates it by -85 degrees.
					if (axisX > 0.75f)
					{
						if (Input.acceleration.x < 0f)
						{
							m_ManCrawlImage.transform.localScale = new Vector3(-1f, 1f, 1f);
							m_ManCrawlImage.transform.rotation = Quaternion.Euler(0f, 0f, -85f);
						}

						m_Finish = m_ManCrawlImage.enabled = true;
						m_BalanceImage.enabled = m_ManUpImage.enabled = false;
						m_ManMoveTrans.DOKill();
						m_ManMoveTrans.DOAnchorPosX(550f, 1f);
						OpenWakeWindow(false, false, 1f);
					}
				}
				else
				{
					// Upright shakes keep their own direction and counter, so toggling m_ManDown
					// keeps both tallies rather than resetting them.
					if (Input.acceleration.y > 0.5f && m_LastUpMoveDir <= 0f)
					{
						m_UpMoveTimes++;
					}
					else if (Input.acceleration.y < -0.5f && m_LastUpMoveDir >= 0f)
					{
						m_UpMoveTimes++;
					}
					else
					{
						return;
					}

					m_LastUpMoveDir = Input.acceleration.y;
					if (m_UpMoveTimes >= 4)
					{
						m_Finish = true;
						m_ManMoveTrans.DOKill();
						m_ManMoveTrans.DOJumpAnchorPos(new Vector2(550f, 0f), 200f, 1, 1f);
						OpenWakeWindow(false, false, 1f);
					}
				}
			}
		}
		else
		{
			if (Input.GetMouseButton(0))
			{
				// The press starts the scene only if the raycast against the UI hits nothing, so
				// presses on UI graphics do not start it.
				PointerEventData eventData = new PointerEventData(EventSystem.current);
				eventData.position = Input.mousePosition;
				List<RaycastResult> results = new List<RaycastResult>();
				UIRoot.Instance.m_GraphicRaycast.Raycast(eventData, results);
				if (results.Count > 0)
				{
					return;
				}
				m_Started = true;

				// If no outcome fires within five seconds, the walk completes and calls
				// OpenWakeWindow with no delay.
				m_ManMoveTrans.DOAnchorPosX(550f, 5f).SetEase(Ease.Linear).OnComplete(() => 
				{
					m_Finish = true;
					OpenWakeWindow(false, false, 0f);
				});
			}
		}
	}

	public void Btn_ManClick()
	{
		// Flips the standing image vertically to show the down posture; neither swing counter is
		// reset.
		if (m_ManDown)
		{
			m_ManDown = false;
			m_ManUpImage.rectTransform.localScale = new Vector3(1f, 1f, 1f);
		}
		else
		{
			m_ManDown = true;
			m_ManUpImage.rectTransform.localScale = new Vector3(1f, -1f, 1f);
		}
	}
	
}
