/*
 * Lets the player put three balls and a phone into the bag, place a ball on the penalty spot, and
 * then click the field to send an object and the man toward the click. Btn_SetPenalty records the
 * placed ball in one of three flags and uses up the bag item. Btn_PlayFieldClick first checks
 * whether the phone is selected in the bag and otherwise reads those flags. The phone path ends
 * with m_BoomTrans scaling up and OpenWakeWindow(true, true); a ball path ends with a shake and
 * OpenWakeWindow(false, false).
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Mission16 : MissionBase
{
    public Image m_BasketBallImage;
    public Image m_BaseBallImage;
    public Image m_SoccerBallImage;
    public Image m_PhoneImage;
    public Image m_SetPenaltyTrigger;
    public Image m_ManStandIamge;
    public Image m_ManPullBallImage;

    public Sprite m_BasketBallSprite;
    public Sprite m_BaseBallSprite;
    public Sprite m_SoccerBallSprite;
    public Sprite m_PhoneSpirte;

    public RectTransform m_BoomTrans;
    public RectTransform m_PanelTrans;

    /// <summary>
    /// These flags are set only by Btn_SetPenalty and are never cleared here. Btn_PlayFieldClick
    /// tests them as basketball, then baseball, then soccer ball.
    /// </summary>
    private bool m_SetBasketBall;

    private bool m_SetBaseBall;

    private bool m_SetSoccerBall;


    public void Btn_DropPhone()
    {
        m_ManStandIamge.raycastTarget = false;
        m_PhoneImage.Visiable(true);
        m_PhoneImage.rectTransform.DOJumpAnchorPos(new Vector2(-142.7f, -21), 50, 1, 0.5f);
    }


    /// <summary>
    /// 获得篮球
    /// </summary>
    public void Btn_GetBasketBall()
    {
        m_BasketBallImage.HideImage(false);
        this.m_Bag.GetItem(new ItemInfo("BasketBall", m_BasketBallSprite));

    }

    public void Btn_GetBaseBall()
    {
        m_BaseBallImage.HideImage(false);
        this.m_Bag.GetItem(new ItemInfo("BaseBall", m_BaseBallSprite));
    }

    public void Btn_GetSoccerBall()
    {
        m_SoccerBallImage.HideImage(false);
        this.m_Bag.GetItem(new ItemInfo("SoccerBall", m_SoccerBallSprite));

    }

    public void Btn_GetPhone()
    {
        m_PhoneImage.HideImage(false);
        this.m_Bag.GetItem(new ItemInfo("Phone", m_PhoneSpirte));

    }


    public void Btn_SetPenalty()

    {
        RectTransform trans;

        // Only the first match in this order is used. With no ball selected, the method returns
        // without touching the trigger or the bag.
        if (m_Bag.IsSelect("BasketBall"))
        {
            trans = m_BasketBallImage.rectTransform;
            m_SetBasketBall = true;
            m_BasketBallImage.Visiable();
        }
        else if (m_Bag.IsSelect("BaseBall"))
        {
            trans = m_BaseBallImage.rectTransform;
            m_SetBaseBall = true;
            m_BaseBallImage.Visiable();
        }
        else if (m_Bag.IsSelect("SoccerBall"))
        {
            trans = m_SoccerBallImage.rectTransform;
            m_SetSoccerBall = true;
            m_SoccerBallImage.Visiable();
        }
        else
        {
            return;
        }

        trans.anchoredPosition = m_SetPenaltyTrigger.rectTransform.anchoredPosition;
        // Turning off both raycasts keeps the trigger from calling this method again, so at most
        // one ball is placed through it.
        m_SetPenaltyTrigger.raycastTarget = false;
        m_ManStandIamge.raycastTarget = false;

        this.m_Bag.UseItem();
    }

    public void Btn_PlayFieldClick()
    {
        RectTransform trans = null;

        Vector2 worldVec;

        // The phone check comes before the placed-ball flags, so a selected phone takes this path
        // even after a ball has been placed. The phone is not removed from the bag here.
        if (m_Bag.IsSelect("Phone"))
        {
            UIRoot.Instance.m_InputMask.raycastTarget = true;

            trans = m_PhoneImage.rectTransform;
            trans.anchoredPosition = m_SetPenaltyTrigger.rectTransform.anchoredPosition;

            // The mouse position is converted into a local point in m_PanelTrans; worldVec holds
            // that local point, not a world position.
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(m_PanelTrans, Input.mousePosition, Camera.main, out worldVec))
            {
                m_PhoneImage.Visiable();
                trans.DOAnchorPos(worldVec, 0.25f);
                // Each loop turns -360 degrees in 0.5 s with linear ease and restarts without end,
                // so the object keeps spinning until its tween is killed.
                trans.DORotate(new Vector3(0, 0, -360), 0.5f, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);

                // The man is set beside his target point. For a click at (200, 50) he is mirrored
                // and goes to (116, -22); for (-100, 10) he keeps his scale and goes to (-16,
                // -62).
                if (worldVec.x > 0)
                {
                    m_ManPullBallImage.rectTransform.localScale = new Vector3(-1, 1, 1);
                    worldVec.x -= 84;
                    worldVec.y += -72;
                }
                else
                {
                    worldVec += new Vector2(84, -72);
                }

                m_ManStandIamge.InVisiable();
                m_ManPullBallImage.Visiable();

                m_ManPullBallImage.rectTransform.DOAnchorPos(worldVec, 0.25f).OnComplete(() =>
                {
                    // Both tweens last 0.25 s, so the phone has reached the click point when
                    // m_BoomTrans is placed on it.
                    m_BoomTrans.anchoredPosition = trans.anchoredPosition;
                    m_BoomTrans.DOScale(Vector3.one, 0.1f);
                    OpenWakeWindow(true, true);
                });
            }
        }
        else
        {
            if (m_SetBasketBall)
            {
                trans = m_BasketBallImage.rectTransform;
            }
            else if (m_SetBaseBall)
            {
                trans = m_BaseBallImage.rectTransform;
            }
            else if (m_SetSoccerBall)
            {
                trans = m_SoccerBallImage.rectTransform;
            }
            else
            {
                return;
            }

            UIRoot.Instance.m_InputMask.raycastTarget = true;

            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(m_PanelTrans, Input.mousePosition, Camera.main, out worldVec))
            {
                trans.DOAnchorPos(worldVec, 0.25f);
                trans.DORotate(new Vector3(0, 0, -360), 0.5f, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);

                if (worldVec.x > 0)
                {
                    m_ManPullBallImage.rectTransform.localScale = new Vector3(-1, 1, 1);
                    worldVec.x -= 84;
                    worldVec.y += -72;
                }
                else
                {
                    worldVec += new Vector2(84, -72);
                }

                m_ManStandIamge.InVisiable();
                m_ManPullBallImage.Visiable();

                m_ManPullBallImage.rectTransform.DOAnchorPos(worldVec, 0.25f).OnComplete(() =>
                {
                    // The ball and the man shake together for 2 s with strength 3 and vibrato 100.
                    // The wake window opens as the shake starts, not after it ends.
                    trans.DOShakeAnchorPos(2, 3, 100, 90, false, true);
                    m_ManPullBallImage.rectTransform.DOShakeAnchorPos(2, 3, 100, 90, false, true);
                    OpenWakeWindow(false, false);
                });
            }
        }
    }
}
