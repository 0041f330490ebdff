/*
 * Loops cars across the road and lets the player either switch the light or lift and then drop the
 * cars while the man walks. The light click sets m_Stop so the car loops end, and it walks the man
 * across. The first car click lifts the cars and starts the man walking; the second drops them and
 * checks where he is.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Mission18 : MissionBase
{
    public Image[] m_RedLights;

    public Image[] m_CarShadows;

    public Sprite m_ManDownSprite;

    public RectTransform[] m_CarTrans;

    public RectTransform m_ManTrans;

    private bool m_UpCar;

    private bool m_Stop;

    private void Start()
    {
        for (int i = 0; i < m_CarTrans.Length; i++)
        {
            // Each car slides to x 534.5 in 1 s and restarts, staggered by i * 0.5 s. Once m_Stop
            // is set, its tween is killed at the end of the current pass, not mid-road.
            Tweener tween = m_CarTrans[i].DOAnchorPosX(534.5f, 1).SetLoops(-1).SetDelay(i * 0.5f).SetEase(Ease.Linear);
            tween.OnStepComplete(() =>
            {
                if (m_Stop)
                {
                    tween.Kill();
                }
            });
        }
    }

    public void Btn_LightClick()
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_Stop = true;
        m_RedLights[0].InVisiable();
        m_RedLights[1].Visiable();
        m_ManTrans.DOAnchorPos(new Vector2(138, 151), 1).SetDelay(1).OnComplete(() =>
        {
            OpenWakeWindow(false, false);
        });
    }

    public void Btn_CarClick()
    {
        if (m_UpCar)
        {
            UIRoot.Instance.m_InputMask.raycastTarget = true;

            // Killing the man's walk also drops its OnComplete, so the false, false window from
            // the first click does not open.
            m_ManTrans.DOKill();

            for (int i = 0; i < m_CarTrans.Length; i++)
            {
                m_CarTrans[i].DOAnchorPosY(-98, 0.5f);
                m_CarShadows[i].InVisiable();
            }

            // A man at y 0 is caught: he gets the downed sprite and OpenWakeWindow(true, true) is
            // called. One at y 151, where the walk ends, is not caught.
            if (m_ManTrans.anchoredPosition.y > -300 && m_ManTrans.anchoredPosition.y < 33)
            {
                Image image = m_ManTrans.GetComponent<Image>();
                image.sprite = m_ManDownSprite;
                image.SetNativeSize();
                OpenWakeWindow(true, true);
            }
            else
            {
                OpenWakeWindow(false, false);
            }
        }
        else
        {
            for (int i = 0; i < m_CarTrans.Length; i++)
            {
                m_CarTrans[i].DOKill();
                m_CarTrans[i].DOAnchorPosY(0, 0.5f);

                // m_CarShadows needs at least as many entries as m_CarTrans. Each shadow is offset
                // from its car's position at click time, before the 0.5 s rise changes y.
                m_CarShadows[i].rectTransform.anchoredPosition = m_CarTrans[i].anchoredPosition + new Vector2(4.5f, -50.5f);
                m_CarShadows[i].Visiable();
            }
            m_ManTrans.DOAnchorPos(new Vector2(138, 151), 2).SetDelay(1).OnComplete(() =>
            {
                UIRoot.Instance.m_InputMask.raycastTarget = true;
                OpenWakeWindow(false, false);
            });

            m_UpCar = true;
        }
    }
}
