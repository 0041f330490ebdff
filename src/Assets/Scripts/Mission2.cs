/*
 * Plays the cage scene with chained DOTween callbacks, so each step starts only when the step
 * before it finishes. Freeing the crow ends in OpenWakeWindow(false, false, 1). Freeing the dove
 * brings the paper, and Btn_GetExam then Btn_ExamClick end in OpenWakeWindow(true, true, 3).
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Mission2 : MissionBase {

    public Image[] m_CrowImages, m_DoveImages, m_CageImages;

    public Image m_PaperImage, m_RainbowImage, m_PaperTrigger;

    public Image m_MomImage;

    public Image[] m_MomHeadImages;

    public Text m_Text;

    public Sprite m_DoveSprite;

    public void Btn_OpenCrowCage()
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;

        m_CageImages[1].Visiable();
        m_CrowImages[0].InVisiable();
        m_CrowImages[1].Visiable();

        // Only this 1 s move drives the chain, so the dots start typing when the crow reaches x
        // -200. The bob below runs alongside it.
        m_CrowImages[1].rectTransform.DOAnchorPosX(-200, 1.0f).SetEase(Ease.Linear).OnComplete(() =>
        {
            m_Text.DOText(". . . . .", 1.5f).OnComplete(() =>
            {
                OpenWakeWindow(false, false, 1.0f);
            });
        });

        // A loop count of -1 with Yoyo bobs the crow to y 15 and back forever, and nothing here
        // stops it.
        m_CrowImages[1].rectTransform.DOAnchorPosY(15, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
    }

    public void Btn_OpenDoveCage()
    {
        // Clearing both raycast targets makes the choice final: once the dove is out, neither cage
        // responds to clicks.
        m_DoveImages[0].raycastTarget = false;
        m_CrowImages[0].raycastTarget = false;
        m_CageImages[0].Visiable();
        m_DoveImages[0].InVisiable();
        m_DoveImages[1].Visiable();

        m_DoveImages[1].rectTransform.DOAnchorPosY(15, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        m_DoveImages[1].rectTransform.DOAnchorPosX(270, 2.0f).SetEase(Ease.Linear).OnComplete(() =>
        {
            m_RainbowImage.DOFillAmount(1, 1.0f);

            m_DoveImages[1].rectTransform.localScale = new Vector3(1, 1, 1);

            m_DoveImages[1].rectTransform.DOAnchorPosX(70, 1.0f).OnComplete(() =>
            {
                m_DoveImages[1].sprite = m_DoveSprite;
                // SetNativeSize resizes the rect to the new sprite's pixel size so the swapped
                // frame is not stretched.
                m_DoveImages[1].SetNativeSize();

                m_PaperImage.Visiable();
                // The paper only becomes clickable after the return leg to x 70 ends, so it cannot
                // be taken mid-flight.
                m_PaperTrigger.raycastTarget = true;
            });
        });
    }

    public void Btn_GetExam()
    {
        m_PaperImage.InVisiable();
        m_DoveImages[1].InVisiable();
    }

    public void Btn_ExamClick()
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        MissionManager.Instance.CloseAllPop();
        m_MomImage.ShowImage();

        CoroutineManager.Instance.DelayStart(1.0f, () =>
        {
            for (int i = 0; i < m_MomHeadImages.Length; i++)
            {
                m_MomHeadImages[i].Visiable();
                // LocalAxisAdd adds -360 degrees per second to the current angle, and Restart
                // repeats that without end.
                m_MomHeadImages[i].rectTransform.DORotate(new Vector3(0, 0, -360), 1.0f, RotateMode.LocalAxisAdd).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);
            }
            OpenWakeWindow(true, true, 3.0f);
        });
    }
}
