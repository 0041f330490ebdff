/*
 * Ends the scene in one of two ways. Tapping a sign plays a short effect for that index and then
 * calls OpenWakeWindow(false, false). Holding three fingers at once on three marked strips of
 * m_Parent plays the boom and calls OpenWakeWindow(true, true, .5f). Both paths set the input
 * mask's raycastTarget, and Btn_SignClick treats that flag as busy and ignores clicks once it is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class Mission30 : MissionBase
{
    public Image[] m_Finals;
    public Image m_Rocket;
    public Image m_BoomEffect;
    public RectTransform m_BoomTrans;
    public RectTransform m_Parent;
    public RectTransform[] m_StoneTrans;

    private void Update()
    {
        // Only frames with exactly three touches are tested; any touch outside local y -190 to -90
        // aborts the whole frame.
        if (Input.touches.Length == 3)
        {
            Vector2 localPos;
            bool[] touched = new bool[3];
            for (int i = 0; i < Input.touches.Length; i++)
            {
                RectTransformUtility.ScreenPointToLocalPointInRectangle(m_Parent, Input.touches[i].position, Camera.main, out localPos);
                if (localPos.y > -90 || localPos.y < -190)
                    return;
                // Three x bands map to pads 0, 1 and 2, and a touch between bands marks nothing.
                // Example: touches at x -150, -30 and 100 (y -140) set all three; two fingers in
                // one band leave a pad false.
                if (localPos.x > -207f && localPos.x < -112f)
                {
                    touched[0] = true;
                }
                else if (localPos.x > -77f && localPos.x < 20f)
                {
                    touched[1] = true;
                }
                else if (localPos.x > 58 && localPos.x < 152f)
                {
                    touched[2] = true;
                }
            }
            for (int i = 0; i < touched.Length; i++)
            {
                if (!touched[i])
                    return;
            }
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            // Disabling the component stops Update, so this path runs once.
            enabled = false;
            m_BoomTrans.DOScale(Vector3.one, .2f);
            m_Finals[3].enabled = true;
            OpenWakeWindow(true, true, .5f);
        }
    }

    public void Btn_SignClick(int index)
    {
        if (UIRoot.Instance.m_InputMask.raycastTarget)
            return;
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        // Index 0 moves the rocket to anchored y 0 first and shows the explosion only when it
        // arrives.
        if (index == 0)
            m_Rocket.rectTransform.DOAnchorPosY(0, .5f).OnComplete(() =>
            {
                m_Rocket.enabled = false;
                m_Finals[index].enabled = m_BoomEffect.enabled = true;
                m_BoomEffect.rectTransform.DOShakeAnchorPos(1, 2, 50, 90, false, true);
                OpenWakeWindow(false, false);
            });
        else if (index == 1)
        {
            for (int i = 0; i < m_StoneTrans.Length; i++)
            {
                // Each stone slides down and left by a random offset. The int Range gives x
                // 100–391 and y 200–399 because its upper bound is exclusive, and each slide takes
                // 0.5–1 s.
                m_StoneTrans[i].DOAnchorPos(m_StoneTrans[i].anchoredPosition - new Vector2(Random.Range(100, 392), Random.Range(200, 400)), Random.Range(.5f, 1f));
            }
            CoroutineManager.Instance.DelayStart(.5f, () =>
            {
                m_Finals[index].enabled = true;
                m_Finals[index].rectTransform.DOShakeAnchorPos(1, 2, 50, 90, false, true);
                OpenWakeWindow(false, false);
            });
        }
        else
        {
            m_Finals[index].enabled = true;
            m_Finals[index].rectTransform.DOShakeAnchorPos(2, 2, 50, 90, false, true);
            // The window opens after 1 s, while the 2 s shake is still running.
            CoroutineManager.Instance.DelayStart(1f, () =>
            {
                OpenWakeWindow(false, false);
            });
        }
    }
}
