/*
 * Sets up a standoff. The first press that no UI graphic catches starts a countdown from 3 to 0,
 * after which the enemy shoots himself. Btn_ShotEnemy stops the countdown and ends the scene at
 * once. Whether Btn_GunClick has turned the gun around decides that outcome.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
public class Mission33 : MissionBase
{
    public Image m_ManStand;
    public Image m_ManShotEnemy;
    public Image m_ManShotSelf;
    public Image m_Gun;
    public Image m_EnemyStand;
    public Image m_EnemyShotSelf;
    public RectTransform m_ManBoom;
    public RectTransform m_EnemyBoom;

    public Text m_TimeText;
    bool m_Started;
    bool m_GunFlip;

    private void Update()
    {
        if (m_Started)
            return;

        // GetMouseButton is true on every frame the button is held. A press over a graphic hit by
        // the raycast is skipped without setting m_Started, so a later press elsewhere can still
        // start the countdown.
        if (Input.GetMouseButton(0))
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.position = Input.mousePosition;
            List<RaycastResult> list = new List<RaycastResult>();
            UIRoot.Instance.m_GraphicRaycast.Raycast(data, list);
            if (list.Count > 0)
                return;
            m_Started = true;
            StartCoroutine(Timer());
        }
    }

    public void Btn_ShotEnemy()
    {
        // Stops Timer so the enemy's own ending cannot also fire.
        StopAllCoroutines();
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_TimeText.text = string.Empty;
        m_Gun.enabled = m_ManStand.enabled = false;
        if (m_GunFlip)
        {
            m_ManShotSelf.enabled = true;
            m_ManBoom.DOScale(Vector3.one, .2f);
            OpenWakeWindow(true, true);
        }
        else
        {
            m_ManShotEnemy.enabled = true;
            m_EnemyBoom.DOScale(Vector3.one, .2f);
            OpenWakeWindow(false, false);
        }
    }

    public void Btn_GunClick()
    {
        m_Gun.raycastTarget = false;
        // Mirrors the gun horizontally and disables its raycast, so it can be flipped only once.
        m_Gun.rectTransform.localScale = new Vector3(-1, 1, 1);
        m_GunFlip = true;
    }

    IEnumerator Timer()
    {
        // Shows 3, 2, 1 and 0 for a second each, so the enemy acts 4 s after the start.
        for (int i = 3; i >= 0; i--)
        {
            m_TimeText.text = i + string.Empty;
            yield return new WaitForSeconds(1);
        }
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_EnemyStand.enabled = false;
        m_EnemyShotSelf.enabled = true;
        m_EnemyBoom.DOScale(Vector3.one, .2f);
        OpenWakeWindow(false, false);
    }
}
