/*
 * Runs a bedtime scene where the player either picks one of the dream objects or clicks the
 * sleeper's face. Btn_DreamClick hides every entry of m_DreamGos, reveals one outcome image and
 * slides the quilt away before calling OpenWakeWindow(false, false). In Btn_FaceClick, index 0
 * only swaps the sleeping face for the awake one, while any other index ends the scene at once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
/// <summary>
/// 棉被叫床
/// </summary>
public class Mission25 : MissionBase
{
    public Image m_ManBody;
    public Image m_ManSleep;
    public Image m_ManWake;
    public Image m_ManLeftHit;
    public Image m_ManRightHit;
    public Image m_ManAngry;
    public Image m_ManJudge;

    public Image m_Money;
    public Image m_Flower;

    public RectTransform m_QuiltTrans;

    public GameObject[] m_DreamGos;
    //脸部指向
    internal int m_FacePos;
    internal int m_Count;

    public void Btn_DreamClick(int index)
    {
        UIRoot.Instance.m_InputMask.raycastTarget = false;
        for (int i = 0; i < m_DreamGos.Length; i++)
        {
            m_DreamGos[i].SetActive(false);
        }
        // Index 0 adds the money image, 1 replaces the body and sleep images with m_ManJudge, and
        // any other value adds the flower. All three then tween the quilt to anchored Y -770 over
        // 0.5 s and open the window only when that tween completes.
        if (index == 0)
        {
            m_Money.enabled =true;
            m_QuiltTrans.DOAnchorPosY(-770, 0.5f).OnComplete(()=> {
                OpenWakeWindow(false, false);
            });
        }
        else if (index == 1)
        {
            m_ManBody.enabled = m_ManSleep.enabled = false;
            m_ManJudge.enabled = true;
            m_QuiltTrans.DOAnchorPosY(-770, 0.5f).OnComplete(() => {
                OpenWakeWindow(false, false);
            });
        }
        else
        {
            m_Flower.enabled = true;
            m_QuiltTrans.DOAnchorPosY(-770, 0.5f).OnComplete(() => {
                OpenWakeWindow(false, false);
            });
        }
    }

    public void Btn_FaceClick(int index)
    {
        if (index == 0)
        {
            for (int i = 0; i < m_DreamGos.Length; i++)
            {
                m_DreamGos[i].SetActive(false);
            }
            m_ManSleep.enabled = false;
            m_ManWake.enabled = true;
        }
        else
        {
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            m_ManWake.enabled = m_QuiltTrans.GetComponent<Image>().enabled = false;
            m_ManAngry.enabled = true;
            OpenWakeWindow(false, false);
        }
    }
}
