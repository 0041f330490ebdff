/*
 * Runs a traffic-light race. Tilting the device left swings the line, each car click takes one bag
 * item, and the light decides the outcome. Update and Btn_LightClick share m_RotateLine: if the
 * tilt was registered before the light turns green, the cars stop short.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Mission21 : MissionBase {

    public Image m_ManWin, m_LigtRed, m_LightGreen, m_RopeCar, m_BreakCar;

    public RectTransform m_LineTrans, m_EnemyCar, m_MyCar;

    private bool m_RotateLine;

    private float m_lastX;

    void Update()
    {
        // Tilting counts only once, and not while the input mask's raycastTarget is raised.
        if (m_RotateLine || UIRoot.Instance.m_InputMask.raycastTarget)
        {
            return;
        }

        // The tilt is read only when the panels sit at x -600 or further left.
        if (m_PanelsTrans.anchoredPosition.x > -600)
        {
            return;
        }

        // A device acceleration below -0.5 on x turns the line to 25 degrees.
        if (Input.acceleration.x < -0.5f)
        {
            m_LineTrans.DORotate(new Vector3(0, 0, 25), 0.5f, RotateMode.Fast);
            m_RotateLine = true;
        }

        m_lastX = Input.acceleration.x;
    }

    public void Btn_CarClcik()
    {
        // Once either item has been applied, the car ignores further clicks.
        if (m_RopeCar.enabled || m_BreakCar.enabled)
        {
            return;
        }

        if (m_Bag.IsSelect("M21Rope"))
        {
            m_RopeCar.enabled = true;
        }
        else if (m_Bag.IsSelect("M21Hummer"))
        {
            m_BreakCar.enabled = true;
        }
        else
        {
            return;
        }
        // An item is consumed only when "M21Rope" or "M21Hummer" matched.
        m_Bag.UseItem(true);
    }

    public void Btn_LightClick()
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_LigtRed.enabled = false;
        m_LightGreen.enabled = true;

        // The panels slide to x -640 while the cars move. With the line swung, the cars stop at
        // 600 and 650; otherwise they reach 680 and 730, and the man's win image shows.
        m_PanelsTrans.DOAnchorPosX(-640, 1.0f);
        if (m_RotateLine)
        {
            m_EnemyCar.DOAnchorPosX(600, 1.0f);
            m_MyCar.DOAnchorPosX(650, 1.0f);
            OpenWakeWindow(true, true, 2.0f);
        }
        else
        {
            m_EnemyCar.DOAnchorPosX(680, 1.0f);
            m_MyCar.DOAnchorPosX(730, 1.0f).OnComplete(() =>
            {
                m_ManWin.enabled = true;
            });
            OpenWakeWindow(false, false, 2.0f);
        }
    }
}
