/*
 * The in-level overlay: when it opens it shows a loading card for the current mission, then hides
 * the card and brings up the banner ad. It also pages the mission's panels left and right, plays a
 * spinning effect wherever a click lands on empty screen, and drives a slide-out menu for home,
 * restart, help, more games and ad removal. Extra menu items appear only on Mission15 and
 * Mission37, depending on the state of that mission. Most menu buttons end by rewinding the slide
 * tween and hiding the full-screen close image, which puts the menu back to its collapsed state.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Window_Common : WindowBase
{
    public Image m_PanelNext;
    public Image m_PanelPre;

    public Image m_ExchangeImage;
    public Image m_SpringImage;

    public Image m_OtherCloseImage;
    public Image m_RemoveAdImage;

    public Image m_LoadingImage;
    public Image m_LoadingBg;
    public Text m_LoadingText;

    public RectTransform m_TweenTrans;

    public RectTransform m_ClickEffectTrans;
    Sequence m_ClickTweener;
    Sequence m_LoadingTweener;

    private int m_PanelIndex = 0;

    public override void Init(WindowName Name)
    {
        base.Init(Name);

        // The remove-ads button is shown only if ad removal has not been bought.
        m_RemoveAdImage.enabled = !GameDataManager.IsBuyAd;

        m_OtherCloseImage.rectTransform.sizeDelta = UIRoot.Instance.m_FullScreenSize;
        m_TweenTrans.DOAnchorPosY(0, 0.25f).SetAutoKill(false).Pause();

        // The effect turns once in 0.5 s; from 0.1 s on it also shrinks to zero and fades out over
        // 0.4 s, so both end together at 0.5 s.
        m_ClickTweener = DOTween.Sequence().Append(m_ClickEffectTrans.DORotate(new Vector3(0, 0, -360), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear)).Insert(0.1f, m_ClickEffectTrans.DOScale(Vector3.zero, 0.4f)).Insert(0.1f, m_ClickEffectTrans.GetComponent<Image>().DOFade(0, 0.4f)).SetAutoKill(false);
        // Completing the sequence at once leaves the effect at its end state, shrunk and
        // transparent, so nothing shows until the first click.
        m_ClickTweener.Complete();

        // The text slides to x = 0 in 0.5 s and then holds for 1 s, so the loading card hides
        // about 1.5 s after Open.
        m_LoadingTweener = DOTween.Sequence().Append(m_LoadingText.rectTransform.DOAnchorPosX(0,0.5f)).AppendInterval(1).OnComplete(() =>
        {
            m_LoadingText.enabled = m_LoadingImage.enabled = m_LoadingBg.enabled = false;

            if (!UIRoot.Instance.m_isRemoveAllAd)
            {
                AdManager.Instance.ShowBannerAd();
            }
        }).SetAutoKill(false).Pause();
    }

    public override void Open()
    {
        base.Open();


        m_LoadingText.enabled = m_LoadingImage.enabled = m_LoadingBg.enabled = true;
        // The mission's enum value as a string acts as both the sprite-name suffix and the
        // language key. For example, a value of 3 loads "Loading3" and looks up text "3".
        string mission = ((int)MissionManager.Instance.m_MissionNow.m_MissionName).ToString();
        m_LoadingImage.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Loading" + mission);
        m_LoadingText.text = LanguageManager.Instance.GetText(mission);

        // Resizes the image to the newly loaded sprite, since loading screens can differ in size.
        m_LoadingImage.SetNativeSize();

        m_LoadingTweener.Restart();

        // Paging always restarts at the first panel, so "previous" starts hidden and "next" shows
        // only if the mission has more panels.
        m_PanelIndex = 0;
        m_PanelPre.enabled = false;

        if (MissionManager.Instance.m_MissionNow.m_PanelNums > 0)
        {
            m_PanelNext.enabled = true;
        }
        else
        {
            m_PanelNext.enabled = false;
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            ShowClickEffect();
        }
    }

    public void ShowClickEffect()
    {
        PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
        pointerEventData.position = Input.mousePosition;

        List<RaycastResult> raycastResults = new List<RaycastResult>();
        UIRoot.Instance.m_GraphicRaycast.Raycast(pointerEventData, raycastResults);
        // If the ray hits any UI graphic, the click belongs to that UI and no effect plays.
        if (raycastResults.Count > 0)
        {

        }
        else
        {
            // This relies on Camera.main being present to convert the screen point into world
            // space.
            m_ClickEffectTrans.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            m_ClickTweener.Restart();
        }
    }

    public void Btn_PanelMove(int value)
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        m_PanelIndex += value;
        // The move is relative to the current position, 640 units per step. For example, value 1
        // from x = 0 goes to -640 and value -1 goes back to 0.
        MissionManager.Instance.m_MissionNow.m_PanelsTrans.DOAnchorPosX(MissionManager.Instance.m_MissionNow.m_PanelsTrans.anchoredPosition.x - value * 640, 0.5f);

        // The index runs from 0 to m_PanelNums: "previous" hides at 0 and "next" hides once
        // m_PanelNums is reached.
        if (m_PanelIndex <= 0)
        {
            m_PanelPre.enabled = false;
        }
        else
        {
            m_PanelPre.enabled = true;
        }
        if (m_PanelIndex >= MissionManager.Instance.m_MissionNow.m_PanelNums)
        {
            m_PanelNext.enabled = false;
        }
        else
        {
            m_PanelNext.enabled = true;
        }
    }

    public void Btn_RemoveAd()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        WindowManager.Instance.OpenWindow<Window_AdRemove>(WindowName.Window_AdRemove);
        m_TweenTrans.DORewind();
        m_OtherCloseImage.enabled = false;
    }

    public void Btn_OtherOpen()
    {
        m_TweenTrans.DORestart();
        m_OtherCloseImage.enabled = true;

        // Both extras are hidden first, so on any other mission neither shows.
        m_ExchangeImage.SetActive(false);
        m_SpringImage.SetActive(false);

        if (MissionManager.Instance.m_MissionNow.m_MissionName == MissionName.Mission15)
        {
            Mission15 mission = (Mission15)MissionManager.Instance.m_MissionNow;

            // Exchange is offered only while neither m_Exchange nor m_Change is set on Mission15.
            if (!mission.m_Exchange && !mission.m_Change)
            {
                m_ExchangeImage.SetActive(true);
            }
            else
            {
                m_ExchangeImage.SetActive(false);
            }

        }
        else if (MissionManager.Instance.m_MissionNow.m_MissionName == MissionName.Mission37)
        {
            Mission37 mission = (Mission37)MissionManager.Instance.m_MissionNow;

            if (!mission.m_GetSpring)
            {
                m_SpringImage.SetActive(true);
            }
            else
            {
                m_SpringImage.SetActive(false);
            }
        }
    }

    public void Btn_OtherClose()
    {
        m_TweenTrans.DORewind();
        m_OtherCloseImage.enabled = false;
    }

    public void Btn_Exchange()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        ((Mission15)MissionManager.Instance.m_MissionNow).Btn_Exchange();
        m_ExchangeImage.SetActive(false);
    }

    public void Btn_Spring()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        ((Mission37)MissionManager.Instance.m_MissionNow).GetSpring();
        m_SpringImage.SetActive(false);
    }

    public void Btn_Help()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        WindowManager.Instance.OpenWindow<Window_ShowTip>(WindowName.Window_ShowTip);
    }

    public void Btn_BackToStart()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        GameManager.Instance.BackToStart();
        m_TweenTrans.DORewind();
        m_OtherCloseImage.enabled = false;
    }

    public void Btn_MoreGame()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);

        Application.OpenURL(AppConst.MoreGameUrl);

        m_TweenTrans.DORewind();
        m_OtherCloseImage.enabled = false;
    }

    public void Btn_Restart()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        // Restart reloads the current mission through GoTo under its own name.
        GameManager.Instance.GoTo(MissionManager.Instance.m_MissionNow.m_MissionName);
        m_TweenTrans.DORewind();
        m_OtherCloseImage.enabled = false;
    }
}
