/*
 * Runs a puzzle level in which table drawers open to show a pen and an eraser that can be put into
 * the bag and then used on two picture images. Using the eraser hides the handkerchief stroke
 * image and, after a shake tween, makes the portrait stroke image clickable. Using the pen shows
 * the portrait strokes and, after its shake, closes all pops and plays a sequence that reveals the
 * mother and spins her head images. It then opens the success wake-up window. Each use handler
 * acts only when the bag's selected item has the matching name.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Mission1 : MissionBase
{
    public Image[] m_TableImages;
    public Image[] m_TableItemImages;

    public Image m_EraseredImage;//手帕笔画
    public Image m_DrawedImage;//肖像笔画

    public Image m_EraserImage;//手帕（含道具）
    public Image m_DrawImage;//肖像（含道具）

    public Image m_MomImage;//母亲
    public Image[] m_MomHeadImages;//没有眼珠的母亲眼睛

    public Sprite m_EraserSprite;//橡皮
    public Sprite m_PenSprite;//铅笔


    public void Btn_OpenTable(int index)
    {
        m_TableImages[index].Visiable();
        m_TableItemImages[index].Visiable(true);
    }

    public void Btn_GetEraser()
    {
        // Index 1 of m_TableItemImages is the eraser slot and index 0 is the pen slot, matching
        // the items these two handlers add to the bag.
        m_TableItemImages[1].InVisiable();
        m_Bag.GetItem(new ItemInfo("Eraser", m_EraserSprite, ItemType.Normal, null), true);
    }

    public void Btn_GetPen()
    {
        m_TableItemImages[0].InVisiable();
        m_Bag.GetItem(new ItemInfo("Pen", m_PenSprite, ItemType.Normal, null), true);
    }


    /// <summary>
    /// 橡皮图标点击
    /// </summary>
    public void Btn_Eraser()
    {
        // Acts only while the eraser is the selected bag item; a click with any other selection
        // does nothing.
        if (m_Bag.IsSelect("Eraser"))
        {
            m_Bag.UseItem();
            m_EraseredImage.HideImage();
            m_EraserImage.Visiable();
            // The shake lasts 1 second with strength 70, and only when it finishes does the
            // portrait stroke image start taking clicks.
            m_EraserImage.rectTransform.DOShakeAnchorPos(1, 70).OnComplete(() =>
            {
                m_DrawedImage.raycastTarget = true;
                m_EraserImage.InVisiable();
            });
        }
    }

    /// <summary>
    /// 铅笔图片点击
    /// </summary>
    public void Btn_Draw()
    {
        if (m_Bag.IsSelect("Pen"))
        {
            m_Bag.UseItem();

            // Raising the shared input mask blocks further clicks for the rest of this ending
            // sequence.
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            m_DrawedImage.ShowImage();
            m_DrawImage.Visiable();
            m_DrawImage.rectTransform.DOShakeAnchorPos(1, 100).OnComplete(() =>
            {
                MissionManager.Instance.CloseAllPop();

                // Shows the mother and waits 1 second. It then spins every head image endlessly
                // (−360° per 1 second, linear) and, after 3 more seconds, opens the wake-up window
                // with both wakeUp and success set to true.
                DOTween.Sequence().Append(m_MomImage.ShowImage()).AppendInterval(1).AppendCallback(() =>
                {
                    for (int i = 0; i < m_MomHeadImages.Length; i++)
                    {
                        m_MomHeadImages[i].Visiable();
                        m_MomHeadImages[i].rectTransform.DORotate(new Vector3(0, 0, -360), 1, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
                    }
                    OpenWakeWindow(true, true, 3f);
                });
            });
        }
    }
}
