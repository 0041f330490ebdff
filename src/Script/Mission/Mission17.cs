/*
 * Runs a countdown that ends in the break image unless Btn_CompleteLine runs first. Btn_Start and
 * the bomb's drop sequence each start Delay, which lowers m_Timer once per second and shows it in
 * m_Text. At zero, Delay calls OpenWakeWindow(false, false). Btn_CompleteLine stops all coroutines
 * and then calls OpenWakeWindow(true, true).
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Mission17 : MissionBase
{
    public Text m_Text;

    public Image m_Trigger;

    public Image m_BoomImage;

    public Image m_BoomBreakImage;

    public Image m_BoomLineCompleteImage;

    public Image m_BoomLineBreakImage;

    public Image m_SawImage;

    public Image m_AxeImage;

    public RectTransform m_BoomEffectTrans;

    public Sprite m_SawSprite;

    public Sprite m_AxeSprite;

    public Sprite m_BoomSprite;

    /// <summary>
    /// Starting at 5, the text reads 4, 3, 2, 1, 0. The value is not reset here, so a later Delay
    /// continues from whatever is left.
    /// </summary>
    private int m_Timer = 5;

    private int m_ScreenClickCount;

    public void Btn_Start()
    {
        m_Trigger.raycastTarget = false;
        StartCoroutine("Delay");
    }

    public void Btn_GetSaw()
    {
        m_SawImage.HideImage(false);
        this.m_Bag.GetItem(new ItemInfo("Saw", m_SawSprite));
    }

    public void Btn_GetAxe()
    {
        m_AxeImage.HideImage(false);
        this.m_Bag.GetItem(new ItemInfo("Axe", m_AxeSprite));
    }

    public void Btn_DropWindow()
    {
        if (this.m_Bag.IsSelect("Boom"))
        {
            this.m_Bag.UseItem();
            this.m_BoomImage.Visiable();
            this.m_Text.Visiable();

            Sequence seq = DOTween.Sequence();
            seq.Append(m_BoomImage.rectTransform.DOAnchorPos(new Vector2(-32, 320), 0.5f));
            seq.Insert(0, m_BoomImage.rectTransform.DOScale(Vector3.zero, 0.5f));
            seq.AppendInterval(0.5f);
            // Two yoyo loops play the move-and-shrink forward and then in reverse. This returns
            // the bomb to its start position and full scale after 2 s in all.
            seq.SetLoops(2, LoopType.Yoyo);

            seq.OnComplete(() =>
            {
                StartCoroutine(Delay());
                m_BoomImage.raycastTarget = true;
            });
        }
    }

    public void Btn_CompleteLine()
    {
        // Stopping every coroutine halts Delay before it reaches zero, so its false, false window
        // cannot open after this one.
        StopAllCoroutines();
        m_BoomLineBreakImage.InVisiable(false);
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_BoomEffectTrans.DOScale(Vector3.one, 0.1f);
        OpenWakeWindow(true, true);
    }

    System.Collections.IEnumerator Delay()
    {
        while (m_Timer > 0)
        {
            yield return new WaitForSeconds(1);
            this.m_Timer--;
            this.m_Text.text = this.m_Timer.ToString();
        }
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_BoomBreakImage.Visiable();
        OpenWakeWindow(false, false);
    }
}
