/*
 * Plays a baseball scene whose ending depends on what happened to the bat before the enemy is
 * clicked. Btn_WhiteClick throws the bat away and sets m_WhiteClick. Btn_ManClick only hides the
 * bat, and does nothing after a throw. Btn_EnemyClick sends the ball along one of two paths chosen
 * by m_MovePos. When the ball lands, that earlier bat state picks the man's pose.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class Mission32 : MissionBase
{
    public Image m_ManStand;
    public Image m_ManLeg;
    public Image m_ManHit;
    public Image m_ManPot;
    public Image m_ManDie;
    public Image m_BaseballBar;
    public Image m_EnemyStand;
    public Image m_EnemyHit;
    public RectTransform m_BaseballTrans;
    bool m_WhiteClick;

    /// <summary>
    /// Only read in this class; because it is internal, other code in the assembly can set it.
    /// </summary>
    internal bool m_MovePos;
    public void Btn_EnemyClick()
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_EnemyStand.enabled = false;
        m_EnemyHit.enabled = true;
        if (m_MovePos)
        {
            // The ball flies to (-118, 55) in 0.2 s, then drops with a bounce while
            // OpenWakeWindow(true, true) runs.
            m_BaseballTrans.DOAnchorPos(new Vector2(-118f, 55f), 0.2f).OnComplete(() =>
            {
                m_ManStand.enabled = m_BaseballBar.enabled = false;
                m_ManDie.enabled = true;
                m_BaseballTrans.DOAnchorPos(new Vector2(40, -280), 0.5f).SetEase(Ease.OutBounce);
                OpenWakeWindow(true, true);
            });
        }
        else
        {
            m_BaseballTrans.DOAnchorPos(new Vector2(38f, -117f), 0.2f).SetEase(Ease.Linear).OnComplete(() =>
                 {
                     // Order matters: a thrown bat wins over a bat still shown, and a bat hidden
                     // through Btn_ManClick falls to the last case. State is read when the 0.2 s
                     // flight ends, so a click during the flight still counts.
                     if (m_WhiteClick)
                     {
                         m_ManStand.enabled = m_BaseballBar.enabled = false;
                         m_ManLeg.enabled = true;
                         m_BaseballTrans.DOAnchorPos(new Vector2(-255, 970), 0.4f);
                         OpenWakeWindow(false, false);
                     }
                     else if (m_BaseballBar.enabled)
                     {
                         m_ManStand.enabled = m_BaseballBar.enabled = false;
                         m_ManHit.enabled = true;
                         m_BaseballTrans.DOAnchorPos(new Vector2(-255, 970), 0.4f);
                         OpenWakeWindow(false, false);
                     }
                     else
                     {
                         m_ManStand.enabled = m_BaseballBar.enabled = false;
                         m_ManPot.enabled = true;
                         m_BaseballTrans.DOAnchorPos(new Vector2(-255, 970), 0.4f);
                         OpenWakeWindow(false, false);

                     }

                 });
        }


    }

    //扔了球棒
    public void Btn_WhiteClick()
    {
        // Runs once; later calls, or a null bat, are ignored.
        if (m_WhiteClick || m_BaseballBar == null)
            return;
        m_BaseballBar.enabled = false;
        m_WhiteClick = true;
    }

    //扔球棒
    public void Btn_ManClick()
    {
        if (m_WhiteClick)
            return;
        m_BaseballBar.enabled = false;

    }
}
