/*
 * Phone puzzle played across several panels. The man's phone is taken into the bag and can be used
 * on the carpet, the refrigerator, the oven or the window, and each use leads to a different
 * outcome. The carpet returns the phone to the man. The refrigerator and oven add a second click
 * listener that ends the scene. The window starts a tilt-controlled catch in which Update moves
 * the standing man until he reaches the falling phone or the fall finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Mission14 : MissionBase
{
    public Image m_CarpetPhoneImage;
    public Image m_RefrigeratorImage;
    public Image m_RefrigeratorOpenImage;
    public Image m_PhoneImage;
    public Image m_OvenPhoneImage;
    public Image m_OvenChickenImage;

    public Image m_CarpetFlyPhone;

    public RectTransform m_FlyPhoneTrans;

    public RectTransform m_StandManTrans;

    public Image m_ManSofa;
    public Image m_ManPhone;
    public Image m_ManMagic;
    
    public Sprite m_PhoneSprite;

    /// <summary>
    /// Set only after the window sequence has moved the panels, and cleared on a catch. Update
    /// steers the man only while it is true.
    /// </summary>
    private bool m_IsMove = false;

    private void Start()
    {
        // These listeners are attached in code, and further listeners are added to the same
        // buttons later.
        m_RefrigeratorImage.GetComponent<Button>().onClick.AddListener(() => { Btn_SetRefrigerator(); });
        m_OvenPhoneImage.GetComponent<Button>().onClick.AddListener(() => { Btn_SetOven(); });
    }

    public void Btn_GetManPhone()
    {
        // Turning off the sofa man's raycast prevents taking the phone again until
        // Btn_SetCarpetPhone turns it back on.
        m_ManSofa.raycastTarget = false;
        m_ManPhone.InVisiable();
        m_Bag.GetItem(new ItemInfo("Phone",m_PhoneSprite));
    }

    public void Btn_SetCarpetPhone()
    {
        if (m_Bag.IsSelect("Phone"))
        {
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            m_Bag.UseItem();
            m_CarpetPhoneImage.Visiable();
            // Zero-length fades after a 1 second delay swap the sofa pose for the magic pose in an
            // instant.
            m_ManSofa.DOFade(0, 0).SetDelay(1);
            m_ManMagic.DOFade(1, 0).SetDelay(1f).OnComplete(() =>
            {
                m_CarpetPhoneImage.InVisiable();
                m_CarpetFlyPhone.Visiable();
                // The flying phone starts at the carpet (1.5, -311) and flies to (-25, 137) over 1
                // second. The man then holds his phone again, so it can be taken once more.
                m_CarpetFlyPhone.rectTransform.anchoredPosition = new Vector2(1.5f, -311f);
                m_CarpetFlyPhone.rectTransform.DOAnchorPos(new Vector2(-25f, 137f), 1).OnComplete(() =>
                {
                    m_CarpetFlyPhone.InVisiable();
                    m_ManMagic.InVisiable();
                    m_ManSofa.Visiable();
                    m_ManPhone.Visiable();
                    UIRoot.Instance.m_InputMask.raycastTarget = false;
                    m_ManSofa.raycastTarget = true;
                });
            });
        }
    }

    public void Btn_SetRefrigerator()
    {
        if (m_Bag.IsSelect("Phone"))
        {
            m_Bag.UseItem();
            m_RefrigeratorOpenImage.Visiable();
            m_PhoneImage.ShowImage().OnComplete(() =>
            {
                m_RefrigeratorOpenImage.InVisiable();
                m_ManSofa.InVisiable();
                m_ManPhone.InVisiable();
                m_PhoneImage.InVisiable();
                // The sofa man is moved to (539, -2.5) while hidden, so he appears there when the
                // refrigerator is opened.
                m_ManSofa.rectTransform.anchoredPosition = new Vector2(539f, -2.5f);
                // From here on, a refrigerator click runs both listeners. Btn_SetRefrigerator does
                // nothing unless the phone is selected, while Btn_OpenRefrigerator ends the scene.
                m_RefrigeratorImage.GetComponent<Button>().onClick.AddListener(() =>
                {
                    Btn_OpenRefrigerator();
                });
            });
            
        }
    }

    public void Btn_OpenRefrigerator()
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_RefrigeratorOpenImage.Visiable();
        m_ManSofa.Visiable();
        m_ManPhone.Visiable();
        OpenWakeWindow(false, false, 1f);
    }

    public void Btn_SetOven()
    {
        if (m_Bag.IsSelect("Phone"))
        {
            m_Bag.UseItem();
            m_OvenPhoneImage.Visiable();
            m_OvenPhoneImage.HideImage().OnComplete(() =>
            {
                m_ManPhone.InVisiable();
                // As with the refrigerator, the oven button then also calls Btn_OpenOven on every
                // click.
                m_OvenPhoneImage.GetComponent<Button>().onClick.AddListener(() =>
                {
                    Btn_OpenOven();
                });
            });
        }
    }

    public void Btn_OpenOven()
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_OvenChickenImage.Visiable();
        m_ManSofa.Visiable();
        m_ManPhone.Visiable();
        // After 1 second the panels slide back to x = 0 before the ending opens.
        CoroutineManager.Instance.DelayStart(1f, () =>
        {
            m_PanelsTrans.DOAnchorPosX(0, 0.5f).OnComplete(() =>
            {
                OpenWakeWindow(false, false, 1f);
            });
        });
    }

    public void Btn_WindowClick()
    {
        if (m_Bag.IsSelect("Phone"))
        {
            m_Bag.UseItem();
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            m_FlyPhoneTrans.GetComponent<Image>().Visiable();
            m_FlyPhoneTrans.DOAnchorPos(new Vector2(57f, 395f), 1f);
            m_FlyPhoneTrans.DOScale(Vector3.zero, 0.5f).SetDelay(0.5f).OnComplete(() =>
            {
                // The panels slide up by 1000, then the phone restarts at (0, -485.5) at full
                // scale and falls to y = -1600 over 8 seconds. If it falls all the way, the scene
                // ends with (true, true).
                m_PanelsTrans.DOAnchorPosY(1000f, 1f).OnComplete(() =>
                {
                    m_IsMove = true;
                    m_FlyPhoneTrans.anchoredPosition = new Vector2(0f, -485.5f);
                    m_FlyPhoneTrans.localScale = Vector3.one;
                    m_FlyPhoneTrans.DOAnchorPosY(-1600f, 8f).OnComplete(() =>
                    {
                        OpenWakeWindow(true, true, 1f);
                    });
                });
            });
        }
    }

    private void Update()
    {
        if (m_IsMove)
        {
            // Tilt steers the man by acceleration.x * 50 each frame, so a tilt of 0.2 moves him 10
            // units. He is clamped to -245 through 245.
            var pos = m_StandManTrans.anchoredPosition + new Vector2(Input.acceleration.x * 50, 0);
            pos.x = Mathf.Clamp(pos.x, -245, 245);
            m_StandManTrans.anchoredPosition = pos;
            // World positions are compared, so the 150 unit reach is scaled by UIRoot's x scale. A
            // catch kills the falling tween so its own ending never fires, then opens the (false,
            // false) ending.
            if (Vector3.Distance(m_StandManTrans.position, m_FlyPhoneTrans.position) <= 150 * UIRoot.Instance.transform.localScale.x)
            {
                m_FlyPhoneTrans.DOKill();
                m_IsMove = false;
                OpenWakeWindow(false, false, 1f);
            }
        }
    }
}
