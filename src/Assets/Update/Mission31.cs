/*
 * Runs a door puzzle where m_Step counts passes through door 0. Each pass zooms and slides
 * m_Trans, then advances the door text. After the second pass door 0 stops taking clicks until
 * Btn_BlockClick, with the arrow selected, opens the block and re-enables it. Clicking door 0
 * again then calls OpenWakeWindow(true, true), while any other door calls OpenWakeWindow(false,
 * false).
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class Mission31 : MissionBase
{
    public Image[] m_DoorOpens;
    public Image m_ArrowImage;
    public Image m_BlockImage;
    public Image m_BlockOpen;
    public Image m_Man;
    public Image[] m_DoorTexts;
    public RectTransform m_Trans;
    public RectTransform m_ArrowTrans;

    /// <summary>
    /// Also indexes m_DoorTexts, so that array needs entries 0 to 2.
    /// </summary>
    int m_Step;

    public void Btn_BlockClick()
    {
        if (m_Bag.IsSelect("M31Arrow"))
        {
            m_Bag.UseItem(true);
            m_ArrowTrans.DOAnchorPosY(-168, .5f).OnComplete(() =>
             {
                 m_ArrowTrans.GetComponent<Image>().enabled = m_BlockImage.enabled = false;
                 // Re-enabling door 0's raycast is what lets the player reach the m_Step == 2
                 // branch.
                 m_DoorOpens[0].raycastTarget = m_BlockOpen.enabled = true;
             });
        }
    }

    public void Btn_DoorClick(int index)
    {
        m_DoorOpens[index].color = Color.white;
        if (index == 0)
        {
            if (m_Step == 2)
            {
                m_Man.enabled = true;
                UIRoot.Instance.m_InputMask.raycastTarget = true;
                OpenWakeWindow(true, true);
                return;
            }
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            m_Trans.DOScale(new Vector3(2, 2, 2), 1);
            UIRoot.Instance.m_InputMask.DOFade(1, 1);
            m_Trans.DOAnchorPosX(315, 1).OnComplete(() =>
            {
                m_DoorTexts[m_Step].enabled = false;
                m_Step++;
                m_DoorTexts[m_Step].enabled = true;
                m_DoorOpens[index].color = Color.clear;
                // Mask and transform are reset here, so the next click starts from the unzoomed
                // view with the mask no longer catching raycasts.
                UIRoot.Instance.m_InputMask.raycastTarget = false;
                UIRoot.Instance.m_InputMask.color = Color.clear;
                m_Trans.anchoredPosition = Vector2.zero;
                m_Trans.localScale = Vector3.one;
                if (m_Step == 2)
                {
                    m_DoorOpens[0].raycastTarget = false;
                    m_ArrowImage.enabled = m_BlockImage.enabled = true;
                }
            }); 
            return;
        }
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_Trans.DOScale(new Vector3(2, 2, 2), 1.1f);
        UIRoot.Instance.m_InputMask.DOFade(1, 1.1f);
        m_Trans.DOAnchorPosX(-315, 1.1f).OnComplete(()=>
        {
            // Only the mask colour is cleared; raycastTarget stays true, and the window opens
            // before the slide finishes.
            UIRoot.Instance.m_InputMask.color = Color.clear;
        });
        OpenWakeWindow(false, false);
    }
}
