/*
 * Runs the bear scene. The bear is collected into m_Bag and then given to the girl; the
 * alternatives are clicking the man or the tank. Each path raises the shared input mask and chains
 * tweens through OnComplete and CoroutineManager delays. The mask also serves as the screen flash:
 * it is set white and faded out, and on the girl path it is darkened to black before the result
 * window opens.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class Mission20 : MissionBase {

    public Image[] m_SuccessImages;

    public Image m_GirlSad;

    public Image m_TeddyBear;

    public Image m_Photo, m_Photo2;

    public RectTransform[] m_BoomTrans;

    public Sprite m_TeddySprite;

    public void Btn_GetBear()
    {
        m_TeddyBear.HideImage();
        m_Bag.GetItem(new ItemInfo("Bear", m_TeddySprite, ItemType.Normal), true);
    }

    public void Btn_GirlClick()
    {
        // Nothing happens unless the bag's current selection is "Bear", so clicking the girl
        // empty-handed is ignored.
        if (m_Bag.IsSelect("Bear"))
        {
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            m_Bag.UseItem(true);

            for (int i = 0; i < m_SuccessImages.Length; i++)
            {
                m_SuccessImages[i].ShowImage();
            }

            m_GirlSad.HideImage().OnComplete(() =>
            {
                // The mask is made opaque white and then faded to alpha 0 over 1 s, which flashes
                // the screen before the photo appears.
                UIRoot.Instance.m_InputMask.color = Color.white;
                UIRoot.Instance.m_InputMask.DOFade(0, 1.0f).OnComplete(() =>
                {
                    m_Photo2.Visiable();
                    m_Photo2.rectTransform.DOAnchorPos(Vector2.zero, 0.5f);
                    m_Photo2.rectTransform.DOScale(Vector3.one, 0.5f);
                    // FastBeyond360 lets the -350 degree turn spin almost a full circle instead of
                    // taking the short 10 degree path.
                    m_Photo2.rectTransform.DORotate(new Vector3(0, 0, -350), 0.5f, RotateMode.FastBeyond360).OnComplete(() =>
                    {
                        CoroutineManager.Instance.DelayStart(1.0f, () =>
                        {
                            UIRoot.Instance.m_InputMask.DOColor(Color.black, 1.0f).OnComplete(() =>
                            {
                                // After fading to black, the mask is released and set fully
                                // transparent so it no longer covers or blocks the result window.
                                UIRoot.Instance.m_InputMask.raycastTarget = false;
                                UIRoot.Instance.m_InputMask.color = new Color(0, 0, 0, 0);
                                WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).Open(true);
                            });
                        });
                    });
                });
            });
        }
    }

    public void Btn_ManClick()
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        UIRoot.Instance.m_InputMask.color = Color.white;
        UIRoot.Instance.m_InputMask.DOFade(0, 1.0f).OnComplete(() =>
        {
            m_Photo.Visiable();
            m_Photo.rectTransform.DOAnchorPos(Vector2.zero, 0.5f);
            m_Photo.rectTransform.DOScale(Vector3.one, 0.5f);
            m_Photo.rectTransform.DORotate(new Vector3(0, 0, -350), 0.5f, RotateMode.FastBeyond360).OnComplete(() =>
            {
                CoroutineManager.Instance.DelayStart(1.0f, () =>
                {
                    WindowManager.Instance.OpenWindow<Window_GirlSleep>(WindowName.Window_GirlSleep);
                });
            });
        });
    }

    public void Btn_TankClick()
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        // The loop starts at 1 because element 0 is tweened separately below; the array needs at
        // least one element.
        for (int i = 1; i < m_BoomTrans.Length; i++)
        {
            // Each extra blast pops in 0.2 s after a random delay between 0.1 and 0.5 s.
            m_BoomTrans[i].DOScale(Vector3.one, 0.2f).SetDelay(UnityEngine.Random.Range(0.1f, 0.5f));
        }

        // Blast 0 has no delay, so its completion, and not the randomly delayed ones, starts the 1
        // s wait before Window_GirlSleep.
        m_BoomTrans[0].DOScale(Vector3.one, 0.2f).OnComplete(() =>
        {
            CoroutineManager.Instance.DelayStart(1.0f, () =>
            {
                WindowManager.Instance.OpenWindow<Window_GirlSleep>(WindowName.Window_GirlSleep);
            });
        });
    }
}
