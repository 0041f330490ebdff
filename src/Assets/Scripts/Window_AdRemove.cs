/*
 * Sets up the ad-removal window: Init fills the three labels with localized text, hides the
 * restore button and sizes the tip panel; the buy button plays a click sound and closes the
 * window.
 */
using UnityEngine;
using UnityEngine.UI;

public class Window_AdRemove : WindowBase
{
    public Text m_TipText;
    public Text m_RestoreText;
    public Text m_TipPriceText;
    public Text m_TipInfoText;
    public RectTransform m_TipTrans;

    public GameObject m_RestoreGo;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        
        m_TipText.SetText(TextID.BtnTip);
        m_TipInfoText.SetText(TextID.TipText);
        m_RestoreText.SetText(TextID.BtnRestorePurchase);

        RefreshMoney();

        m_RestoreGo.SetActive(false);
		
        // Keeps the panel width and sets its height to the info text's preferred height plus 250,
        // so the text must be set first; preferredHeight 300 gives 550.
        m_TipTrans.sizeDelta = new Vector2(m_TipTrans.sizeDelta.x, m_TipInfoText.preferredHeight + 250f);
	}
	
    public void RefreshMoney()
    {
        
    }

    public void Btn_BuyAd()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
    
        Close();
    }

    public void Btn_RestorePurchase()
    {
        
    }
}
