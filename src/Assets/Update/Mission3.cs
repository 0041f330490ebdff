/*
 * Runs a scene where a quilt hides an egg, the egg and a flower can be picked up into the bag, and
 * clicking the man with one of them selected plays one of two endings. Start loops decorative
 * tweens on m_ZTrans. Btn_OpenQuilt reveals the egg, and Btn_GetEgg and Btn_GetFlower add items
 * through the inherited m_Bag. Btn_ManClick checks which item is selected, consumes it, starts its
 * animation and calls OpenWakeWindow.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class Mission3 : MissionBase
{
    public Image m_FlowerImage;
    public Image m_EggImage;
    public Image m_QuiltImage;
    public Image m_SuccessImage;
    public Image m_FailedImage;
    public Image m_FlyFlowerImage;
    public Image m_ManTrigger;
    public Image m_ManFailed;
    public Image[] m_EggImages;
    public Image[] m_EggBreakImages;
    public Image m_Flag;
    public Image m_ManSuccess;
    public Sprite m_FlowerSprite;
    public Sprite m_EggSprite;
    public RectTransform[] m_ZTrans;

    private void Start()
    {
        for (int i = 0; i < m_ZTrans.Length; i++)
        {
            // Each transform rotates to 30°, moves to (190, 43) and scales to one over 2 s,
            // looping forever. Start times are staggered 0.5 s per index, so index 2 waits 1 s.
            m_ZTrans[i].DORotate(new Vector3(0, 0, 30), 2f).SetAutoKill(false).SetEase(Ease.Linear).SetLoops(-1).SetDelay(i * .5f);
            m_ZTrans[i].DOAnchorPos(new Vector2(190, 43), 2f).SetAutoKill(false).SetEase(Ease.Linear).SetLoops(-1).SetDelay(i * .5f);
            m_ZTrans[i].DOScale(Vector3.one, 2f).SetAutoKill(false).SetEase(Ease.Linear).SetLoops(-1).SetDelay(i * .5f);
        }
    }

    public void Btn_OpenQuilt()
    {
        m_QuiltImage.Visiable(false);
        m_EggImage.Visiable(true);
    }

    public void Btn_GetEgg()
    {
        m_Bag.GetItem(new ItemInfo("Egg", m_EggSprite), true);
        m_EggImage.HideImage();
    }

    public void Btn_GetFlower()
    {
        m_Bag.GetItem(new ItemInfo("Flower", m_FlowerSprite), true);
        m_FlowerImage.HideImage();
    }

    public void Btn_ManClick()
    {
        // Egg is checked before Flower; with neither selected the click does nothing.
        if (m_Bag.IsSelect("Egg"))
        {
            m_Bag.UseItem(true);
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            m_FailedImage.Visiable();
            m_Flag.Visiable();
            m_ManFailed.Visiable();
            // Every egg but the last is thrown onto its break image here. Index 3 is expected to
            // be the last entry and is tweened below, so its completion can open the wake window.
            // Delays grow with i: for i = 2 the delay is 0.5–1 s.
            for (int i = 0; i < m_EggImages.Length - 1; i++)
            {
                // Copy of i, so each callback keeps its own index rather than the loop's final
                // value.
                int index = i;
                m_EggImages[i].transform.DOMove(m_EggBreakImages[i].transform.position, Random.Range(0.25f, 0.5f)).OnComplete(() => 
                {
                    m_EggImages[index].InVisiable();
                    m_EggBreakImages[index].Visiable();
                }).SetDelay(Random.Range(0.25f, 0.5f) * i).OnStart(() => 
                {
                    m_EggImages[index].Visiable();
                });
            }
            // With four eggs, the fixed 1.5 s delay matches the latest finish of the looped eggs
            // (1 s delay plus 0.5 s flight), so this egg lands last.
            m_EggImages[3].transform.DOMove(m_EggBreakImages[3].transform.position, Random.Range(0.25f, 0.5f)).OnComplete(() =>
            {
                m_EggImages[3].InVisiable();
                m_EggBreakImages[3].Visiable();
                OpenWakeWindow(true, true);
            }).SetDelay(1.5f).OnStart(() =>
            {
                m_EggImages[3].Visiable();
            });
        }
        else if (m_Bag.IsSelect("Flower"))
        {
            m_Bag.UseItem(true);
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            m_SuccessImage.Visiable();
            m_FlyFlowerImage.Visiable();
            m_ManSuccess.Visiable();
            m_FlyFlowerImage.rectTransform.DOAnchorPos(new Vector2(13, 190), 1f);
            // Unlike the egg branch, the window is opened at once rather than after the flower's 1
            // s flight.
            OpenWakeWindow(false, false, 2);
        }
    }
}
