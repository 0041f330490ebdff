/*
 * Runs a three-lane platform scene. Btn_Move shifts the man between lanes, Btn_GetSetStairs moves
 * the stairs through the shared bag, and Btn_Jump and Btn_Down climb the stairs or bump bricks.
 * Each animated action sets m_IsPlaying and clears it in its completion callback, so actions never
 * overlap. m_Up blocks sideways moves while the man is on the stairs.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class Mission11 : MissionBase
{
    public Image m_ManImage;
    public Image[] m_StairImages;
    public Image m_MushroomImage;
    public Sprite[] m_ManSprites;
    public Sprite m_StairSprite;
    public RectTransform m_GoldTrans;
    public RectTransform[] m_BrikeTrans;
    private RectTransform m_ManTrans;
    /// <summary>
    /// Anchored x for lanes 0, 1 and 2, indexed by m_NowIndex.
    /// </summary>
    private int[] m_ManPos = new int[] { -200, 0, 200 };
    private int m_NowIndex = 0;
    private int m_GoldTime = 0;
    private int m_SuccessTime = 0;
    private bool m_Up = false;
    private bool m_IsPlaying = false;
    /// <summary>
    /// Lane holding the stairs, or -1 while they are in the bag.
    /// </summary>
    private int m_StairIndex=1;
    private bool m_ShowMushroom = false;
    private bool m_GrowUp = false;

    // Use this for initialization
    void Start()
    {
        m_ManTrans = m_ManImage.rectTransform;
    }

    public void Btn_GetSetStairs(int index)
    {
        // Clicking the stairs lane puts the stairs in the bag. Clicking another lane places them
        // there only if "Stairs" is selected in the bag.
        if (m_StairIndex == index)
        {
            m_Bag.GetItem(new ItemInfo("Stairs", m_StairSprite, ItemType.Normal, null), true);
            m_StairIndex = -1;
            m_StairImages[index].InVisiable();
        }
        else
        {
            if (m_Bag.IsSelect("Stairs"))
            {
                m_Bag.UseItem(true);
               m_StairIndex = index;
                m_StairImages[index].Visiable();
            }
        }
    }

    public void Btn_Move(int dir)
    {
        // A move that would leave lanes 0 to 2 is ignored; from lane 0, dir -1 gives -1 and
        // returns.
        if ((m_NowIndex + dir) > 2 || ((m_NowIndex + dir) < 0))
            return;
        if (m_IsPlaying)
            return;
        if (m_Up)
            return;
        // The sign of dir flips the x scale so the man faces his direction of travel.
        m_ManTrans.localScale = new Vector3(dir * Mathf.Abs(m_ManTrans.localScale.x), 1 * m_ManTrans.localScale.y, 1 * m_ManTrans.localScale.y);
        m_NowIndex += dir;
        // Finishing the previous move first makes the new tween start from a settled position.
        m_ManTrans.DOComplete();
        m_ManTrans.DOAnchorPos(new Vector2(m_ManPos[m_NowIndex], m_ManTrans.anchoredPosition.y), 0.1f);
    }

    public void Btn_Jump()
    {
        if (m_IsPlaying)
            return;
        m_IsPlaying = true;
        m_BrikeTrans[m_NowIndex].DOComplete();
        // On the ground in the stairs lane, a jump climbs to y 165 instead of bumping a brick.
        if (m_NowIndex == m_StairIndex && !m_Up)
        {
            m_Up = true;
            // The mushroom must first be raised by a jump in lane 2. Climbing stairs in lane 2
            // then sets m_GrowUp and scales the man to 1.25.
            if (m_NowIndex == 2 && m_ShowMushroom)
            {
                m_GrowUp = true;
                m_ManTrans.DOAnchorPosY(165, 0.5f).OnComplete(() => {
                    m_MushroomImage.InVisiable();
                    m_ManTrans.DOScale(new Vector3(1.25f, 1.25f, 1.25f), 1).SetEase(Ease.OutElastic).OnComplete(() => {
                        m_IsPlaying = false;
                    });
                });
            }
            else
            {
                m_ManTrans.DOAnchorPosY(165, 0.5f).OnComplete(() =>
                {
                    m_IsPlaying = false;
                });
            }
        }
        else
        {
            m_ManImage.sprite = m_ManSprites[1];
            m_ManImage.SetNativeSize();
            if (m_Up)
            {
                // DOJumpAnchorPos returns a Sequence, and calling OnComplete on it again below
                // replaces this callback rather than adding to it.
                var manSeq = m_ManTrans.DOJumpAnchorPos(m_ManTrans.anchoredPosition, 60, 1, 0.5f).OnComplete(() => {
                    m_IsPlaying = false;
                    m_ManImage.sprite = m_ManSprites[0];
                    m_ManImage.SetNativeSize();
                });
                // While up, only lane 1 when grown counts a success and bumps brick 3, so
                // m_BrikeTrans needs four entries.
                if (m_NowIndex == 1&&m_GrowUp)
                {
                    m_BrikeTrans[m_NowIndex].DOComplete();
                    m_BrikeTrans[3].DOJumpAnchorPos(m_BrikeTrans[3].anchoredPosition, 30, 1, 0.2f).SetDelay(0.25f);
                    m_SuccessTime++;
                    if (m_SuccessTime >= 3)
                    {
                        UIRoot.Instance.m_InputMask.raycastTarget = true;
                        // On the third success, sprite 2 is set 0.25 seconds into the jump and
                        // kept. The man then shifts by (-50, -25) and OpenWakeWindow(true, true,
                        // 1) is called.
                        manSeq.OnComplete(() => {
                            m_ManImage.rectTransform.anchoredPosition = new Vector2(m_ManImage.rectTransform.anchoredPosition.x-50, m_ManImage.rectTransform.anchoredPosition.y-25);
                            m_IsPlaying = false;
                            OpenWakeWindow(true, true, 1);
                        }).InsertCallback(0.25f, () => {
                            m_ManImage.sprite = m_ManSprites[2];
                            m_ManImage.SetNativeSize();
                        });
                    }
                }
            }
            else
            {
                // From the ground, the jump is 120 high and bumps the brick above the current
                // lane.
                var manSeq = m_ManTrans.DOJumpAnchorPos(m_ManTrans.anchoredPosition, 120, 1, 0.5f).OnComplete(() => {
                    m_IsPlaying = false;
                    m_ManImage.sprite = m_ManSprites[0];
                    m_ManImage.SetNativeSize();
                });
                m_BrikeTrans[m_NowIndex].DOComplete();
                m_BrikeTrans[m_NowIndex].DOJumpAnchorPos(m_BrikeTrans[m_NowIndex].anchoredPosition, 30, 1, 0.2f).SetDelay(0.25f);
                if (m_NowIndex == 0)
                {
                    m_GoldTrans.DOJumpAnchorPos(m_GoldTrans.anchoredPosition, 120, 1, 0.5f).SetDelay(0.25f);
                    m_BrikeTrans[m_NowIndex].DOComplete();
                    m_BrikeTrans[m_NowIndex].DOJumpAnchorPos(m_BrikeTrans[m_NowIndex].anchoredPosition, 30, 1, 0.2f).SetDelay(0.25f);
                    // The fifth gold bump calls OpenWakeWindow at once, while the gold burst waits
                    // for the jump's replaced callback.
                    m_GoldTime++;
                    if (m_GoldTime >= 5)
                    {
                        UIRoot.Instance.m_InputMask.raycastTarget = true;
                        manSeq.OnComplete(() => {
                            m_IsPlaying = false;
                            m_ManImage.sprite = m_ManSprites[0];
                            m_ManImage.SetNativeSize();
                            GameObject goldPrefab = m_GoldTrans.gameObject;
                            Transform panelTrans = m_GoldTrans.parent;
                            // Makes 50 clones of the gold under its parent. Each starts at y 590
                            // with a random x from -280 to 279, since integer Range excludes the
                            // top. Each falls to a random y from -165 to -66 in 0.1 to 1 second.
                            for (int i = 0; i < 50; i++)
                            {
                                Transform goldTrans = GameObject.Instantiate(goldPrefab).transform;
                                goldTrans.SetParent(panelTrans, false);
                                RectTransform rect = goldTrans as RectTransform;
                                rect.anchoredPosition = new Vector2(UnityEngine.Random.Range(-280, 280), 590);
                                rect.DOAnchorPosY(UnityEngine.Random.Range(-165, -65), UnityEngine.Random.Range(0.1f, 1f));
                            }
                        });
                        OpenWakeWindow(false, false, 1);
                    }
                }
                else if (m_NowIndex == 2)
                {
                    m_BrikeTrans[m_NowIndex].DOComplete();
                    m_BrikeTrans[m_NowIndex].DOJumpAnchorPos(m_BrikeTrans[m_NowIndex].anchoredPosition, 30, 1, 0.2f).SetDelay(0.25f);
                    m_MushroomImage.rectTransform.DOAnchorPosY(213, 0.5f).SetDelay(0.25f);
                    // Enables the growth path in the stairs branch above.
                    m_ShowMushroom = true;
                }
            }
        }
    }

    public void Btn_Down()
    {
        if (m_IsPlaying)
            return;
        if (m_Up)
        {
            // Getting down works only in the stairs lane. It lowers the man to y -200 and clears
            // m_Up so Btn_Move works again.
            if (m_NowIndex == m_StairIndex)
            {
                m_IsPlaying = true;
                m_Up = false;
                m_ManTrans.DOAnchorPosY(-200, 0.5f).OnComplete(() => {
                    m_IsPlaying = false;
                });
            }
        }
    }
}
