/*
 * Runs a scene where items from m_Bag are thrown at the man. Btn_ManClick checks the selected item
 * in a fixed order: brick, soccer ball, flower, rope. The first item that matches is consumed and
 * decides the result. The rope sets m_ManRoped, so only a brick thrown after the rope reaches
 * OpenWakeWindow(true, true, 1). Every other throw ends with false, false.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Mission24 : MissionBase {

    public Image m_ManImage,
        m_ManDownImage,
        m_ManRopedImage, m_ManFlowerImage,
        m_ManHitedImage, m_SoccerImage,
        m_RopeImage, m_SoccerBreakImage,
        m_FlowerImage, m_BrickImage;

    public Sprite m_SoccerSprite;

    private bool m_ManRoped;

    public void Btn_GetSoccer()
    {
        // Clicking the ball while holding the brick does not consume the brick. It swaps the ball
        // for its broken image and reveals the rope.
        if (m_Bag.IsSelect("M24Brick"))
        {
            m_SoccerImage.enabled = false;
            m_RopeImage.enabled = m_SoccerBreakImage.enabled = true;
        }
        else
        {
            m_SoccerImage.HideImage();
            // Without the brick, the ball is picked up as "M24Soccer" instead.
            m_Bag.GetItem(new ItemInfo("M24Soccer", m_SoccerSprite, ItemType.Normal), true);
        }
    }

    public void Btn_ManClick()
    {
        if (m_Bag.IsSelect("M24Brick"))
        {
            m_Bag.UseItem(true);
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            // Both throw branches start the brick at y -850 and tween it up to 312 in 0.5 s. Only
            // the landing result differs.
            if (m_ManRoped)
            {
                m_BrickImage.rectTransform.anchoredPosition = new Vector2(0, -850);
                m_BrickImage.color = Color.white;
                m_BrickImage.rectTransform.DOAnchorPosY(312, 0.5f).OnComplete(() =>
                {
                    // The roped man is replaced by the hit image, which is the one successful
                    // outcome.
                    m_BrickImage.enabled = m_ManRopedImage.enabled = false;
                    m_ManHitedImage.enabled = true;
                    OpenWakeWindow(true, true, 1.0f);
                });
            }
            else
            {
                m_BrickImage.rectTransform.anchoredPosition = new Vector2(0, -850);
                m_BrickImage.color = Color.white;
                m_BrickImage.rectTransform.DOAnchorPosY(312, 0.5f).OnComplete(() =>
                {
                    m_ManImage.enabled = false;
                    m_ManDownImage.enabled = true;
                    // The brick shrinks to nothing after knocking the man down.
                    m_BrickImage.rectTransform.DOScale(Vector3.zero, 0.5f);
                    OpenWakeWindow(false, false, 1.0f);
                });
            }
        }
        else if (m_Bag.IsSelect("M24Soccer"))
        {
            m_Bag.UseItem(true);
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            m_SoccerImage.rectTransform.anchoredPosition = new Vector2(0, -850);
            m_SoccerImage.color = Color.white;
            m_SoccerImage.rectTransform.DOAnchorPosY(312, 0.5f).OnComplete(() =>
            {
                m_ManImage.enabled = false;
                m_ManDownImage.enabled = true;
                m_SoccerImage.rectTransform.DOScale(Vector3.zero, 0.5f);
                OpenWakeWindow(false, false, 1.0f);
            });
        }
        else if (m_Bag.IsSelect("M24Flower"))
        {
            m_Bag.UseItem(true);
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            m_FlowerImage.rectTransform.anchoredPosition = new Vector2(0, -850);
            m_FlowerImage.color = Color.white;
            m_FlowerImage.rectTransform.DOAnchorPosY(312, 0.5f).OnComplete(() =>
            {
                m_ManRopedImage.enabled = m_ManImage.enabled = false;
                m_ManFlowerImage.enabled = true;
                m_FlowerImage.enabled = false;
                OpenWakeWindow(false, false, 1.0f);
            });
        }
        else if (m_Bag.IsSelect("M24Rope"))
        {
            m_Bag.UseItem(true);
            // The rope has no animation and does not raise the mask. It only changes the man's
            // image and arms the brick's success branch.
            m_ManRoped = true;
            m_ManFlowerImage.enabled = m_ManImage.enabled = false;
            m_ManRopedImage.enabled = true;
        }
    }
}
