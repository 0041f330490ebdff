/*
 * Animates a line that travels to one of four X positions in m_Pos, stretches and returns,
 * carrying a picked item down into the man. Indices 0 to 2 carry m_ItemTrans[index] and end with
 * OpenWakeWindow(false, false). Index 3 only makes a round trip during which the line briefly
 * accepts clicks, and Back carries m_ItemTrans[3] the same way before an explosion and
 * OpenWakeWindow(true, true). Each delivery drops the item through m_MaskTrans[0] and then
 * m_MaskTrans[1] before parenting it under m_ManImage.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 红样猫（炸猫）
/// </summary>
public class Mission28 : MissionBase
{
    public Image m_ManImage;
    public Image m_ManHited;
    public Image m_Line;
    public RectTransform m_BoomEffect;

    public RectTransform[] m_ItemTrans;
    public RectTransform[] m_MaskTrans;

    //设计时第一管1，第二管0，第三管2，放入时1->2->0,然后就反了，所以暂且这么改
    float[] m_Pos = new float[] { -37.5f, 30, 87.5f, 140 };
    internal Sequence m_Sequence;
    public void BtnItemClick(int index)
    {
        if (index < 3)
        {
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            // Forward pass: 1 s sliding X to m_Pos[index], then 1 s filling to 1 while rising to Y
            // 87. The Yoyo second loop plays this backwards, so the whole trip takes 4 s.
            Sequence sequence = DOTween.Sequence().Append(m_Line.rectTransform.DOAnchorPosX(m_Pos[index], 1).SetEase(Ease.Linear))
                .Insert(1, m_Line.DOFillAmount(1, 1).SetEase(Ease.Linear)).Insert(1, m_Line.rectTransform.DOAnchorPosY(87, 1).SetEase(Ease.Linear))
                 .SetLoops(2, LoopType.Yoyo);
            // Fires at the end of the forward loop. Parenting the item to the line while keeping
            // its world position lets it ride back with the line, and clearing the handler stops
            // it running again when the backward loop ends.
            sequence.OnStepComplete(() => {
                //换管为第二管
                m_ItemTrans[index].SetParent(m_Line.rectTransform,true);
                sequence.onStepComplete = null;
            });
            sequence.OnComplete(()=> {
                m_ItemTrans[index].SetParent(m_MaskTrans[0],true);
                m_ItemTrans[index].DOAnchorPosY(-165, 0.25f).SetEase(Ease.Linear).OnComplete(()=> {
                    m_ItemTrans[index].SetParent(m_MaskTrans[1],true);
                    m_ItemTrans[index].DOAnchorPosY(-12.5f, 0.4f).SetEase(Ease.Linear).OnComplete(()=> {
                        CoroutineManager.Instance.DelayStart(0.5f,()=> {
                            m_ItemTrans[index].SetParent(m_ManImage.rectTransform);
                            m_ItemTrans[index].anchoredPosition = new Vector2(-12, 210);
                            m_ManImage.enabled = true;
                            OpenWakeWindow(false,false);
                        });
                    });
                });
            });
        }
        else
        {
            for (int i = 0; i < m_ItemTrans.Length; i++)
            {
                m_ItemTrans[i].GetComponent<Image>().raycastTarget = false;
            }
            // Item images stop taking clicks for the 4 s trip. The line's raycast is turned off at
            // 1 s and turned on by the 1.1 s delay, so the line is clickable from 1.1 s until
            // OnComplete switches it off again.
            m_Sequence = DOTween.Sequence().Append(m_Line.rectTransform.DOAnchorPosX(m_Pos[index], 1).SetEase(Ease.Linear)).AppendCallback(() => { m_Line.raycastTarget = false; })
                .Insert(1, m_Line.DOFillAmount(0.75f, 1).SetEase(Ease.Linear)).Insert(1, m_Line.rectTransform.DOAnchorPosY(167.5f, 1).SetEase(Ease.Linear))
                 .SetLoops(2, LoopType.Yoyo);
            m_Sequence.OnComplete(()=> { for (int i = 0; i < m_ItemTrans.Length; i++)
                {
                    m_ItemTrans[i].GetComponent<Image>().raycastTarget = true;
                }
                m_Line.raycastTarget = false;
            });
            CoroutineManager.Instance.DelayStart(1.1f, () => { m_Line.raycastTarget = true; });
        }
        
    }

    public void Back()
    {
        // Parented first so the item follows the line while its fill goes to 0.25 and it rises to
        // Y 331, and then while it slides to X -140, taking 2 s in total.
        m_ItemTrans[3].SetParent(m_Line.rectTransform, true);
        //先同意回原位
        Sequence sequence = DOTween.Sequence().Append(m_Line.DOFillAmount(0.25f, 1).SetEase(Ease.Linear))
            .Insert(0, m_Line.rectTransform.DOAnchorPosY(331, 1).SetEase(Ease.Linear)).Append(m_Line.rectTransform.DOAnchorPosX(-140, 1)).OnComplete(()=> {
                m_ItemTrans[3].SetParent(m_MaskTrans[0], true);
                m_ItemTrans[3].DOAnchorPosY(-165, 0.25f).SetEase(Ease.Linear).OnComplete(() => {
                    m_ItemTrans[3].SetParent(m_MaskTrans[1], true);
                    m_ItemTrans[3].DOAnchorPosY(-12.5f, 0.4f).SetEase(Ease.Linear).OnComplete(() => {
                        CoroutineManager.Instance.DelayStart(0.5f, () => {
                            m_ItemTrans[3].SetParent(m_ManImage.rectTransform);
                            m_ItemTrans[3].anchoredPosition = new Vector2(-12, 210);
                            m_ManImage.enabled = true;
                            //缩小坎爆炸效果
                            m_BoomEffect.DOScale(Vector3.one, 0.25f).SetDelay(0.25f).OnComplete(()=> {
                                m_BoomEffect.localScale = Vector3.zero;
                                m_ItemTrans[3].GetComponent<Image>().enabled=false;
                            });
                            CoroutineManager.Instance.DelayStart(0.75f,()=> {
                                m_ManImage.enabled = false;
                                m_ManHited.enabled = true;
                                OpenWakeWindow(true, true);
                            });
                        });
                    });
                });
            });
    }
}
