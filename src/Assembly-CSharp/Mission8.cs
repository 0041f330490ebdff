/*
 * Runs a safe-robbery level in which the thief reaches the safe and slides off with the money,
 * unless the player prepares the safe or trips the alarm. Items go into the shared m_Bag: the axe,
 * ring and rope are picked up, and the board comes from breaking a table with the axe.
 * Btn_OpenSafeBox places items on the safe, recording a board or rope in m_SetBoard or m_SetRope
 * so that the next safe click plays that outcome. m_Open records that the safe was opened with
 * nothing prepared, and Btn_OpenAlarm uses it to choose between the thief tripping and the police
 * ending. Item names given to ItemInfo must match the strings checked with IsSelect.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 看似空无一钱的保险柜
/// </summary>
public class Mission8 : MissionBase
{
    public Image m_ThiefImage = null;
    public Image m_ThiefMoney = null;
    public Image[] m_TableImages = null;
    public Image[] m_TableItemImages = null;
    public Image m_TableBreakImage = null;
    public Image m_BoardImage = null;
    public Image m_RopeImage = null;
    public Image m_SafeBoxOpenImage = null;
    public Image m_AlarmOpenImage = null;
    public Image m_RopeCloseImage = null;
    public Image m_RopeOpenImage = null;
    public Image m_RopeKnifeLight = null;
    public Image m_KnifeImage = null;
    public Image m_RingImage = null;
    public Image m_SafeBoxBoardImage = null;
    public Image m_BoomImage = null;
    public Image m_BoobImage = null;
    public Image[] m_PoliceImage = null;
    public RectTransform m_GanDaoFuTrans = null;
    public RectTransform m_CaptaionTrans = null;

    public Sprite m_BoardSprite = null;
    public Sprite m_AxeSprite = null;
    public Sprite m_RingSprite = null;
    public Sprite m_RopeSprite = null;

    private bool m_Open;
    private bool m_SetBoard;
    private bool m_SetRope;

    public void Btn_OpenSafeBox()
    {
        // Branches are checked in order, so a placed board wins over a placed rope. Once either is
        // placed, the selected bag item no longer matters; the bag checks run only while nothing
        // is placed.
        if (m_SetBoard)
        {
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            m_BoobImage.Visiable();
            m_ThiefImage.rectTransform.DOAnchorPos(new Vector2(-124, -12), 0.5f).OnComplete(() =>
            {
                m_ThiefImage.rectTransform.DOAnchorPos(new Vector2(0, -260), 0.5f);
                // SetParent keeps the world position by default, so the jump below starts from
                // where the image already sits.
                m_BoobImage.rectTransform.SetParent(m_ThiefImage.rectTransform.parent);

                // Jumping to its own current anchoredPosition with power 100 and one jump makes it
                // hop up and land in place over 0.5 s.
                m_BoobImage.rectTransform.DOJumpAnchorPos(m_BoobImage.rectTransform.anchoredPosition, 100, 1, 0.5f).OnComplete(() =>
                {
                    m_BoobImage.InVisiable();
                    m_SafeBoxBoardImage.InVisiable();
                    // After the blast scales up, this follows the same steps as the other endings:
                    // a walk to (59.5, -10), a fade swap delayed by 0.5 s, and a slide to x = -450
                    // that hands off to OpenWakeWindow.
                    m_BoomImage.rectTransform.DOScale(Vector3.one, 0.5f).OnComplete(() =>
                    {
                        m_BoomImage.InVisiable();
                        m_SafeBoxOpenImage.Visiable();
                        m_ThiefImage.rectTransform.DOAnchorPos(new Vector2(59.5f, -10), 0.5f)
                        .OnComplete(() =>
                        {
                            m_ThiefImage.DOFade(0, 0.1f).SetDelay(0.5f);
                            m_ThiefMoney.DOFade(1, 0.1f).SetDelay(0.5f);
                            m_ThiefMoney.rectTransform.DOAnchorPosX(-450, 1f).SetDelay(0.5f).OnComplete(() =>
                            {
                                OpenWakeWindow();
                            });
                        });
                    }
                    );
                }
                );
            });
        }
        else if (m_SetRope)
        {
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            m_KnifeImage.Visiable();
            // Rope ending: the thief reaches (-3.1, -57), then m_RopeKnifeLight fills to 1 in 0.1
            // s before the knife fades and the rope images give way to the open safe.
            m_ThiefImage.rectTransform.DOAnchorPos(new Vector2(-3.1f, -57), 0.5f).OnComplete(() =>
            {
                m_ThiefImage.rectTransform.DOAnchorPos(new Vector2(181.7f, 57.5f), 0.1f);
                m_RopeKnifeLight.DOFillAmount(1, 0.1f).OnComplete(() =>
                {
                    m_KnifeImage.DOFade(0, 0.1f);
                    m_RopeOpenImage.Visiable();
                    m_RopeKnifeLight.DOFade(0, 0.1f).OnComplete(() =>
                    {
                        m_SafeBoxOpenImage.Visiable();
                        m_RopeCloseImage.InVisiable();
                        m_RopeOpenImage.InVisiable();

                        m_ThiefImage.rectTransform.DOAnchorPos(new Vector2(59.5f, -10), 0.2f)
                       .OnComplete(() =>
                       {
                           m_ThiefImage.DOFade(0, 0.1f).SetDelay(0.5f);
                           m_ThiefMoney.DOFade(1, 0.1f).SetDelay(0.5f);
                           m_ThiefMoney.rectTransform.DOAnchorPosX(-450, 1f).SetDelay(0.5f).OnComplete(() =>
                           {
                               OpenWakeWindow();
                           });
                       });
                    });
                });
            });
        }
        else if (m_Bag.IsSelect("Board"))
        {
            m_Bag.UseItem();
            m_SafeBoxBoardImage.Visiable();
            m_SetBoard = true;
        }
        else if (m_Bag.IsSelect("Rope"))
        {
            m_Bag.UseItem();
            m_RopeCloseImage.Visiable();
            m_SetRope = true;
        }
        else if (m_Bag.IsSelect("Ring"))
        {
            m_Bag.UseItem();
            m_RingImage.Visiable();
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            m_ThiefImage.rectTransform.DOAnchorPos(new Vector2(59.5f, -10), 0.5f).OnComplete(() =>
            {
                m_SafeBoxOpenImage.Visiable();
                m_ThiefImage.DOFade(0, 0.1f).SetDelay(0.5f);
                m_ThiefMoney.DOFade(1, 0.1f).SetDelay(0.5f);
                // After the 0.5 s delay, m_GanDaoFuTrans slides to x = -53, then rotates to (60,
                // 0, 90) and drops to y = -125 in 0.1 s while the money jumps to (110, 0) and
                // slides off.
                m_GanDaoFuTrans.DOAnchorPosX(-53, 0.5f).SetDelay(0.5f).OnComplete(() =>
                {
                    m_GanDaoFuTrans.DORotate(new Vector3(60, 0, 90), 0.1f);
                    m_GanDaoFuTrans.DOAnchorPosY(-125, 0.1f);
                    m_ThiefMoney.rectTransform.DOJumpAnchorPos(new Vector2(110, 0), 40, 1, 0.5f).OnComplete(() =>
                    {
                        m_ThiefMoney.rectTransform.DOAnchorPosX(-450, 1f).OnComplete(() =>
                        {
                            OpenWakeWindow();
                        });
                    });
                });
            });
        }
        else
        {
            // With no item selected, the safe opens unprepared and m_Open lets a later alarm press
            // call the police. Unlike the other branches, this one does not raise the input mask,
            // which leaves Btn_OpenAlarm reachable during the escape.
            m_Open = true;
            m_SafeBoxOpenImage.Visiable(false);
            m_ThiefImage.rectTransform.DOAnchorPos(new Vector2(59.5f, -10), 0.5f).OnComplete(() =>
                {
                    m_ThiefImage.InVisiable();
                    m_ThiefMoney.Visiable();
                    // A 1.5 s slide off. If the police arrive first, Btn_OpenAlarm kills this
                    // tween, so this OpenWakeWindow never runs.
                    m_ThiefMoney.rectTransform.DOAnchorPosX(-450, 1.5f)
                       .OnComplete(() =>
                       {
                           OpenWakeWindow();
                       });
                });
        }
    }

    public void Btn_OpenAlarm()
    {
        // The mask is raised first so that further clicks are kept out while either ending plays.
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_AlarmOpenImage.Visiable(false);
        // If the safe has not been opened unprepared, the alarm makes the thief trip as in the
        // ring ending, but with m_CaptaionTrans sliding to x = -42 and dropping to y = -130.
        if (!m_Open)
        {
            m_ThiefImage.rectTransform.DOAnchorPos(new Vector2(59.5f, -10), 0.5f).OnComplete(() =>
             {
                 m_ThiefImage.DOFade(0, 0.1f).SetDelay(0.5f);
                 m_ThiefMoney.DOFade(1, 0.1f).SetDelay(0.5f);
                 m_CaptaionTrans.DOAnchorPosX(-42, 1f).SetDelay(0.5f).OnComplete(() =>
                 {
                     m_CaptaionTrans.DORotate(new Vector3(60, 0, 90), 0.1f);
                     m_CaptaionTrans.DOAnchorPosY(-130, 0.1f);
                     m_ThiefMoney.rectTransform.DOJumpAnchorPos(new Vector2(110, 0), 40, 1, 0.5f).OnComplete(() =>
                     {
                         m_ThiefMoney.rectTransform.DOAnchorPosX(-450, 1f).OnComplete(() =>
                         {
                             OpenWakeWindow();
                         });
                     });
                 });
             });
        }
        else
        {
            // The police ending needs at least two police images; they slide in from opposite
            // sides to x = 250 and x = -250.
            for (int i = 0; i < m_PoliceImage.Length; i++)
            {
                m_PoliceImage[i].Visiable();
            }
            m_PoliceImage[0].rectTransform.DOAnchorPosX(250, 0.5f);
            m_PoliceImage[1].rectTransform.DOAnchorPosX(-250, 0.5f);
            // DOKill without completing stops the running tweens whose target is the thief or
            // money RectTransform, so their OnComplete callbacks, including the escape's
            // OpenWakeWindow, do not fire alongside this one.
            m_ThiefImage.rectTransform.DOKill();
            m_ThiefMoney.rectTransform.DOKill();
            OpenWakeWindow(true, true, 2);
        }
    }

    public void Btn_GetRope()
    {
        m_RopeImage.HideImage();
        m_Bag.GetItem(new ItemInfo("Rope", m_RopeSprite));
    }

    /// <summary>
    /// index selects matching entries of m_TableImages and m_TableItemImages; entry 0 holds the axe
    /// and entry 1 the ring, as Btn_GetAxe and Btn_GetRing read them.
    /// </summary>
    public void Btn_OpenTable(int index)
    {
        m_TableImages[index].Visiable(false);
        m_TableItemImages[index].Visiable(true);
    }

    public void Btn_BreakTables()
    {
        // Does nothing unless the axe is the selected bag item.
        if (m_Bag.IsSelect("Axe"))
        {
            m_Bag.UseItem();
            m_TableBreakImage.Visiable(false);
            m_BoardImage.Visiable(true);
        }
    }

    public void Btn_GetBoard()
    {
        m_BoardImage.HideImage();
        m_Bag.GetItem(new ItemInfo("Board", m_BoardSprite));
    }

    public void Btn_GetAxe()
    {
        m_TableItemImages[0].HideImage();
        m_Bag.GetItem(new ItemInfo("Axe", m_AxeSprite));
        // m_TableBreakImage starts taking raycasts only now, so Btn_BreakTables cannot be reached
        // before the axe is picked up.
        m_TableBreakImage.raycastTarget = true;
    }

    public void Btn_GetRing()
    {
        m_TableItemImages[1].HideImage();
        m_Bag.GetItem(new ItemInfo("Ring", m_RingSprite));
    }
}
