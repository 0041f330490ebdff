/*
 * Runs a scene with two ways to finish. One is a two-finger touch spanning both halves of the
 * parent rect. The other is clicking the stump, table and chair images until all three are hidden.
 * Update polls touches every frame until the gesture fires once, then disables the component. Each
 * click handler hides its own image, slides the next object and checks the other two images, so
 * whichever is hidden last, in any order, calls OpenWakeWindow. The left and right buttons tilt
 * the table between three fixed angles tracked by m_RotateIndex.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Mission40 : MissionBase
{
    public Image m_ManHitted;

    public RectTransform m_PartentTrans;

    public RectTransform m_StumpTrans;

    public RectTransform m_TableTrans;

    public RectTransform m_ChairTrans;

    public RectTransform m_ManTrans;


    /// <summary>
    /// The values -1, 0 and 1 stand for the table at -50, -60 and -70 degrees on z. Each button
    /// moves one step toward its side and does nothing at the end, e.g. 0 → Left gives -50 (-1),
    /// then Right gives -60 (0).
    /// </summary>
    int m_RotateIndex = 0;

    private void Update()
    {
        if (Input.touches.Length == 2)
        {
            Vector2 localPos1;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(m_PartentTrans, Input.touches[0].position, Camera.main, out localPos1);

            Vector2 localPos2;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(m_PartentTrans, Input.touches[1].position, Camera.main, out localPos2);
            // Positions are local to m_PartentTrans, so x = 0 is its pivot. The touches must lie
            // strictly on opposite sides of it, e.g. x = -120 and 80, and a touch exactly at 0
            // never counts.
            if (localPos1.x < 0 && localPos2.x > 0 || localPos1.x > 0 && localPos2.x < 0)
            {
                UIRoot.Instance.m_InputMask.raycastTarget = true;
                // Disabling the component stops Update, so the gesture can fire only once.
                enabled = false;
               
                // All three obstacles are hidden before the man slides to (-160, -280) in 0.2 s
                // and swaps to his hit image.
                m_StumpTrans.GetComponent<Image>().enabled = false;
                m_TableTrans.GetComponent<Image>().enabled = false;
                m_ChairTrans.GetComponent<Image>().enabled = false;

                m_ManTrans.DOAnchorPos(new Vector2(-160, -280), 0.2f).OnComplete(()=>
                {
                    m_ManTrans.GetComponent<Image>().enabled = false;
                    m_ManHitted.enabled = true;
                    OpenWakeWindow(true, true);
                });
            }
        } 
    }

    public void Btn_LeftClick()
    {
        if (m_RotateIndex == -1) return;
        else if (m_RotateIndex == 1) 
        {
            m_TableTrans.DORotate(new Vector3(0,0,-60), 1);
            m_RotateIndex = 0;
            return;
        }

        m_TableTrans.DORotate(new Vector3(0, 0, -50), 1);
        m_RotateIndex = -1;
    }

    public void Btn_RightClick()
    {
        if (m_RotateIndex == 1) return;

        else if (m_RotateIndex == -1) 
        {
            m_TableTrans.DORotate(new Vector3(0, 0, -60), 1);
            m_RotateIndex = 0;
            return;
        }

        m_TableTrans.DORotate(new Vector3(0, 0, -70), 1);
        m_RotateIndex = 1;
    }

    public void Btn_StumpClick()
    {
        m_StumpTrans.GetComponent<Image>().enabled = false;
        m_TableTrans.DOAnchorPosY(-50,0.25f);



        // A stump click ends the scene only if the table and chair were already hidden, so the
        // third of the three clicks triggers the window whatever the order.
        if (!m_TableTrans.GetComponent<Image>().enabled && !m_ChairTrans.GetComponent<Image>().enabled)
        {
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            OpenWakeWindow(false, false);
        }
    }

    public void Btn_TableClick()
    {
        m_TableTrans.GetComponent<Image>().enabled = false;
        m_ChairTrans.DOAnchorPos(new Vector2(72.5f, -70), 0.25f);

        if (!m_StumpTrans.GetComponent<Image>().enabled && !m_ChairTrans.GetComponent<Image>().enabled)
        {
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            OpenWakeWindow(false, false);
        }

    }

    public void Btn_ChairClick()
    {
        m_ChairTrans.GetComponent<Image>().enabled = false;
        // Hiding the chair slides the man to (-24, -65) in 0.25 s, while the end check runs at
        // once.
        m_ManTrans.DOAnchorPos(new Vector2(-24, -65), 0.25f);
        if (!m_StumpTrans.GetComponent<Image>().enabled && !m_TableTrans.GetComponent<Image>().enabled)
        {
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            OpenWakeWindow(false, false);
        }
    }


}
