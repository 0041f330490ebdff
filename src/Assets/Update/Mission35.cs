/*
 * Four buttons each end the scene: the traffic light, the switch, the man and the hole. Each sets
 * the input mask's raycastTarget and calls OpenWakeWindow, and only Btn_Hole passes true, true.
 * The man and hole actions require M35Hummer to be selected and consume it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class Mission35 : MissionBase
{
    public Image m_RedLight;
    public Image m_SpiderMan;
    public Image m_HummerImage;
    public Image m_HoleImage;
    public RectTransform m_ManTrans;
    public RectTransform m_TrainTrans;
    public RectTransform m_TrainTran2;

    public Sprite m_TrainBreak;
    public void Btn_TrafficLightClick()
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_SpiderMan.enabled = m_RedLight.enabled = true;
        m_TrainTrans.DOAnchorPosX(120, 1).SetEase(Ease.OutExpo).OnComplete(() =>
        {
            OpenWakeWindow(false, false);
        });
    }

    public void Btn_SwitchCLick()
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_TrainTran2.DOAnchorPos(new Vector2(185.3f, 31.4f), 1);
        // The window is opened at once, without waiting for the 1 s move.
        OpenWakeWindow(false, false);
    }

    public void Btn_ManClick()
    {
        if (m_Bag.IsSelect("M35Hummer"))
        {
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            m_Bag.UseItem(true);
            m_TrainTrans.DOAnchorPosX(120, .5f);
            // Train and man move together for 0.5 s; the train's sprite is swapped for
            // m_TrainBreak when the man arrives.
            m_ManTrans.DOAnchorPosX(-140, .5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                m_HummerImage.enabled = true;
                m_TrainTrans.GetComponent<Image>().sprite = m_TrainBreak;
                OpenWakeWindow(false, false);
            });
        }
    }

    public void Btn_Hole()
    {
        if (m_Bag.IsSelect("M35Hummer"))
        {
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            m_Bag.UseItem(true);
            m_HoleImage.enabled = true;
            m_ManTrans.DOAnchorPosY(-950, 1);
            OpenWakeWindow(true, true, 1.5f);
        }

    }
}
