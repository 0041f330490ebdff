/*
 * On open, stops the input mask blocking raycasts and hides the banner ad; a background click
 * closes it and opens Window_Result with Open(true).
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Window_Cry : WindowBase
{
    public override void Open()
    {
        base.Open();
        UIRoot.Instance.m_InputMask.raycastTarget = false;
        AdManager.Instance.HideBannerAd();
    }

    public void Btn_BgClick()
    {
        Close();
        WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).Open(true);
    }
}
