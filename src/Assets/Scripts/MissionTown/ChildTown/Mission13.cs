/*
 * Car puzzle with a wrench item and two dials. The sleeping man is lifted to reveal the wrench,
 * and the wrench removes the damper or switches to the second car. Each dial click moves its knob
 * to the next fixed height. Btn_Go then reads the two dial indices and m_carIndex. These choose
 * which car drives off, how fast, which face shows and which call to OpenWakeWindow ends the
 * scene.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Mission13 : MissionBase
{
    public Image[] m_CarImages;

    public Image[] m_FaceImages;

    //触发
    public Image m_Trigger2;
    public Image m_WrenchImage;
    public Image m_DampImage;
    public Sprite m_WrenchSprite;

    public RectTransform m_SleepManTrans;

    public RectTransform[] m_ValueTrans;

    /// <summary>
    /// Knob heights for dial 1, indexed by m_value1 (0 to 2).
    /// </summary>
    private float[] m_value1Pos = new float[3] { -315f, -265f, -216f };

    /// <summary>
    /// Knob heights for dial 2, indexed by m_value2 (0 or 1).
    /// </summary>
    private float[] m_value2Pos = new float[2] { -235f, -290f };

    private int m_value1 = 0;

    private int m_value2 = 0;

    /// <summary>
    /// Index into m_CarImages and m_FaceImages. It becomes 1 only through Btn_ExchangeCar.
    /// </summary>
    private int m_carIndex = 0;

    public void Btn_UpSleepMan()
    {
        m_SleepManTrans.DOAnchorPosY(80f, 1f);
        // The wrench can be clicked only after the man has been lifted off it.
        m_WrenchImage.raycastTarget = true;
    }

    public void Btn_GetWrench()
    {
        m_Bag.GetItem(new ItemInfo("Wrench", m_WrenchSprite));
        m_WrenchImage.HideImage(false);
    }

    public void Btn_RemoveDamp()
    {
        if (m_Bag.IsSelect("Wrench"))
        {
            m_Bag.UseItem(false);
            m_DampImage.InVisiable(false);
            // Removing the damper enables the second trigger.
            m_Trigger2.raycastTarget = true;
        }
    }

    public void Btn_ExchangeCar()
    {
        // The wrench must be selected here, but it is not consumed.
        if (m_Bag.IsSelect("Wrench"))
        {
            m_carIndex = 1;
            m_CarImages[0].InVisiable(false);
            m_CarImages[1].Visiable();
        }
    }

    public void Btn_Value1Change()
    {
        // The index wraps around: from 2, (2 + 1) % 3 gives 0, so the knob goes back to -315.
        m_value1 = (m_value1 + 1) % 3;
        m_ValueTrans[0].DOAnchorPosY(m_value1Pos[m_value1], 0.1f);
        // DOComplete finishes the 0.1 second tween at once, so the knob snaps to its new height.
        m_ValueTrans[0].DOComplete();
    }

    public void Btn_Value2Change()
    {
        // The index toggles between 0 and 1, giving -235 and -290.
        m_value2 = (m_value2 + 1) % 2;
        m_ValueTrans[1].DOAnchorPosY(m_value2Pos[m_value2], 0.1f);
        m_ValueTrans[1].DOComplete();
    }

    public void Btn_Go()
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        // With dial 2 at index 1, the car leaves in 0.1 seconds whatever dial 1 shows.
        if (m_value2 == 1)
        {
            if (m_carIndex == 0)
            {
                m_CarImages[m_carIndex].rectTransform.DOAnchorPosX(-620f, 0.1f).OnComplete(() =>
                {
                    m_CarImages[m_carIndex].rectTransform.anchoredPosition = new Vector2(620, -129.5f);
                    m_FaceImages[m_carIndex].Visiable();
                    m_CarImages[m_carIndex].rectTransform.DOAnchorPosX(20, 0.1f).SetDelay(1f).OnComplete(() =>
                    {
                        OpenWakeWindow(false, false, 1);
                    });
                });
            }
            else
            {
                // The second car shows face 2 rather than face m_carIndex, and it is the only case
                // here that calls OpenWakeWindow with (true, true).
                m_CarImages[1].rectTransform.DOAnchorPosX(-620f, 0.1f).OnComplete(() =>
                {
                    m_CarImages[1].rectTransform.anchoredPosition = new Vector2(620, -129.5f);
                    m_FaceImages[2].Visiable();
                    m_CarImages[m_carIndex].rectTransform.DOAnchorPosX(20, 0.1f).SetDelay(1f).OnComplete(() =>
                    {
                        OpenWakeWindow(true, true, 1);
                    });
                });
            }
        }
        else
        {
            // Dial 1 sets how long the car takes to leave for x = -620: 3, 2 or 1 seconds for
            // index 0, 1 or 2. In each case the car is then set at x = 620 and drives back to x =
            // 20 after 1 second.
            if (m_value1 == 0)
            {
                m_CarImages[m_carIndex].rectTransform.DOAnchorPosX(-620f, 3f).OnComplete(() =>
                {
                    m_CarImages[m_carIndex].rectTransform.anchoredPosition = new Vector2(620, -129.5f);
                    m_FaceImages[m_carIndex].Visiable();
                    m_CarImages[m_carIndex].rectTransform.DOAnchorPosX(20, 1f).SetDelay(1f).OnComplete(() =>
                    {
                        OpenWakeWindow(false, false, 1);
                    });
                });
            }
            else if (m_value1 == 1)
            {
                m_CarImages[m_carIndex].rectTransform.DOAnchorPosX(-620f, 2f).OnComplete(() =>
                {
                    m_CarImages[m_carIndex].rectTransform.anchoredPosition = new Vector2(620, -129.5f);
                    m_FaceImages[m_carIndex].Visiable();
                    m_CarImages[m_carIndex].rectTransform.DOAnchorPosX(20, 1f).SetDelay(1f).OnComplete(() =>
                    {
                        OpenWakeWindow(false, false, 1);
                    });
                });
            }
            else
            {
                m_CarImages[m_carIndex].rectTransform.DOAnchorPosX(-620f, 1f).OnComplete(() =>
                {
                    m_FaceImages[m_carIndex].Visiable();
                    m_CarImages[m_carIndex].rectTransform.anchoredPosition = new Vector2(620, -129.5f);
                    m_CarImages[m_carIndex].rectTransform.DOAnchorPosX(20, 1f).SetDelay(1f).OnComplete(() =>
                    {
                        OpenWakeWindow(false, false, 1);
                    });
                });
            }
        }
    }
}
