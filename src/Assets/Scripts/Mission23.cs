/*
 * Runs a whack-a-hole game on a 3x3 grid. The hidden man's cell is held in m_PosX and m_PosY, each
 * from 0 to 2, and starts at (1, 1). RandomNextPos moves him one step after each miss and clears
 * the input mask. Btn_HoleClick raises the mask and either lands the hit or swings the hammer back
 * and calls RandomNextPos.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class Mission23 : MissionBase {

    public Image m_HitedMan;

    public RectTransform[] m_ParentTrans;

    public RectTransform m_HummerTrans, m_HitEffectTrans, m_ManTrans;

    private int m_PosX = 1, m_PosY = 1;

    private int m_TryTimes;

    private void Start()
    {
        RandomNextPos();
        // The pop-up bob is built once, paused and kept alive with SetAutoKill(false), so
        // Btn_HoleClick can replay it with DORestart.
        m_ManTrans.DOAnchorPosY(-122, 0.2f).SetLoops(2, LoopType.Yoyo).SetAutoKill(false).Pause();
    }

    private void RandomNextPos()
    {
        // Start's call counts as try 1, so the player gets five clicks. On the sixth call, after
        // the fifth miss, the round fails.
        m_TryTimes++;
        if (m_TryTimes > 5)
        {
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            OpenWakeWindow(false, false, 1.0f);
            return;
        }

        // A step that would leave the grid is redrawn. From a corner two of the four directions
        // are redrawn; from the center every direction works. Example: at (0, 0), dir 0 fails and
        // dir 1 gives (1, 0).
        while (true)
        {
            int dir = UnityEngine.Random.Range(0, 4);
            if (dir == 0)
            {
                if (m_PosX > 0)
                {
                    m_PosX--;
                    break;
                }
            }
            else if (dir == 1)
            {
                if (m_PosX < 2)
                {
                    m_PosX++;
                    break;
                }
            }
            else if (dir == 2)
            {
                if (m_PosY > 0)
                {
                    m_PosY--;
                    break;
                }
            }
            else
            {
                if (m_PosY < 2)
                {
                    m_PosY++;
                    break;
                }
            }
        }

        UIRoot.Instance.m_InputMask.raycastTarget = false;
    }

    public void Btn_HoleClick(int index)
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;

        // Cells are numbered row by row, so x 2, y 1 gives 1 * 3 + 2 = 5, which matches the click
        // index.
        int pos = m_PosY * 3 + m_PosX;
        m_ManTrans.DORestart();
        if (pos == index)
        {
            CoroutineManager.Instance.DelayStart(0.2f, () =>
            {
                // The man is moved under the hit cell's parent before the hammer targets his new
                // world position.
                m_ManTrans.SetParent(m_ParentTrans[pos], false);
                m_HummerTrans.DOMove(m_ManTrans.position, 0.2f).OnComplete(() =>
                {
                    m_HitEffectTrans.DOScale(Vector3.one, 0.2f);
                    OpenWakeWindow(true, true, 1.0f);
                });
            });
        }
        else
        {
            m_HitedMan.enabled = true;
            // On a miss, the hammer goes to the clicked cell and back, and only then is the next
            // position chosen.
            m_HummerTrans.DOMove(m_ParentTrans[index].position, 0.2f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
            {
                RandomNextPos();
            });

            m_ManTrans.SetParent(m_ParentTrans[pos], false);
        }
    }
}
