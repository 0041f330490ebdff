/*
 * Runs one puzzle scene: clicks on scene images, combined with the selected bag item, reveal new
 * images, hand items to the bag and finally call OpenWakeWindow. The poster, wall and window
 * handlers all read the bag selection. The hammer item is consumed at the wall, at the window or
 * at the torn poster, and the brick item comes from the broken wall. The two flags keep the poster
 * handler in order: the first click tears it, later clicks need the hammer or the brick, and once
 * the big hole exists any click ends the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Mission4 : MissionBase
{
    public Image m_BibleImage;

    public Image m_PosterBreak;

    public Image m_HolderImage;

    public Image m_WallBreak;

    public Image m_BreakWallTrigger;

    public Image m_BreakWall2Image;

    public Image m_BrikeImage;

    public Image m_TollietWaterImage;

    public Image m_TollietMusicImage;

    public Sprite m_BibleSprite;

    public Sprite m_BrikeSprite;

    public Text m_EraserText;

    public RectTransform m_ZousTrans;


    bool m_BreakPoster = false;

    bool m_BigHole = false;

    public RectTransform[] m_ZTrans;

    public Image m_chaiImage;

    // Use this for initialization
    void Start()
    {
        // Each element gets rotate, move and scale tweens of 2 s that loop forever and are kept
        // after finishing. Element i starts i*0.5 s late, so the third one (i=2) begins after 1 s
        // and the group moves out of step.
        for(int i=0;i<m_ZTrans.Length;i++)
        {
            m_ZTrans[i].DORotate(new Vector3(0, 0, 30), 2).SetAutoKill(false).SetLoops(-1).SetDelay(i*0.5f).SetEase(Ease.Linear);
            m_ZTrans[i].DOAnchorPos(new Vector2(190, 43), 2).SetAutoKill(false).SetLoops(-1).SetDelay(i * 0.5f).SetEase(Ease.Linear);
            m_ZTrans[i].DOScale(Vector3.one, 2).SetAutoKill(false).SetLoops(-1).SetDelay(i * 0.5f).SetEase(Ease.Linear);
        }
    }

    public void Btn_GetBible()
    {
        m_Bag.GetItem(new ItemInfo("M4Bible", m_BibleSprite, ItemType.BagPop), true);
        m_BibleImage.HideImage();
    }

    public void Btn_BreakPoster()
    {
        // The first click only tears the poster. The hammer and brick checks apply from the second
        // click on, and with neither item selected a later click does nothing.
        if (m_BreakPoster)
        {
            if (m_BigHole)
            {
                UIRoot.Instance.m_InputMask.raycastTarget = true;
                OpenWakeWindow(false, false);
            }
            else
            {
                if (m_Bag.IsSelect("M4Hummer"))
                {
                    m_Bag.UseItem();
                    // Once set, the next poster click skips the item checks and goes straight to
                    // OpenWakeWindow(false, false).
                    m_BigHole = true;
                    m_WallBreak.Visiable();
                }
                else if (m_Bag.IsSelect("Brike"))
                {
                    UIRoot.Instance.m_InputMask.raycastTarget = true;
                    m_Bag.UseItem();
                    m_HolderImage.Visiable();
                    OpenWakeWindow(true, true);
                }
            }
        }
        else
        {
            m_BreakPoster = true;
            m_PosterBreak.Visiable();
        }

    }

    public void Btn_BreakWall()
    {
        if (m_Bag.IsSelect("M4Hummer"))
        {
            m_Bag.UseItem();
            // Turning off raycasts on the trigger stops the wall from reacting to further clicks
            // once it is broken; the revealed brick image is what Btn_GetBrike picks up.
            m_BreakWallTrigger.raycastTarget = false;
            m_BreakWall2Image.Visiable(true);
            m_BrikeImage.Visiable();
            m_chaiImage.InVisiable();
        }
    }

    public void Btn_GetBrike()
    {

        m_Bag.GetItem(new ItemInfo("Brike", m_BrikeSprite, ItemType.Normal), true);
        // The broken-wall image stops taking raycasts after the brick is taken, so it cannot be
        // collected twice.
        m_BreakWall2Image.raycastTarget = false;
        m_BrikeImage.HideImage();

    }

    public void Btn_WindowClick()
    {
        if (m_Bag.IsSelect("M4Hummer"))
        {
            m_Bag.UseItem();
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            // The 2 passed to OpenWakeWindow is the same value as the 2 s slide of m_ZousTrans to
            // x = -160.
            m_ZousTrans.DOAnchorPosX(-160, 2);
            OpenWakeWindow(false, false, 2);
        }
    }


    public void Btn_EraserText()
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_EraserText.text = "hope is a good thing";
        // Both tweens start together. The water image plays forward and back once (two yoyo
        // loops), and only the music image's completion calls OpenWakeWindow.
        m_TollietWaterImage.ShowImage().SetLoops(2, LoopType.Yoyo);

        m_TollietMusicImage.ShowImage().OnComplete(() =>
        {
            OpenWakeWindow(false, false);
        });
    }
}
