/*
 * Btn_ManClick swaps m_DownMan for m_UpMan and starts Wait, which calls OpenWakeWindow(false,
 * false, 0) after 3 seconds unless Success runs first and stops it.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 车轮战
/// </summary>
public class Mission26 : MissionBase
{
    public Image[] m_Whells;

    public GameObject m_DownMan;
    public GameObject m_UpMan;
    public GameObject m_ManDie;

    public GameObject[] m_DownWhells;
    public GameObject[] m_UpWhells;

    internal int m_WhellIndex = 0;
    public void Btn_ManClick()
    {
        m_DownMan.SetActive(false);
        m_UpMan.SetActive(true);
        StartCoroutine(Wait());
    }

    /// <summary>
    /// Each call hides the clicked wheel image and reveals the next pair in m_DownWhells and
    /// m_UpWhells, so both arrays need at least as many entries as there are calls.
    /// </summary>
    public void Btn_AddWhell(int index)
    {
        m_Whells[index].enabled = false;
        m_DownWhells[m_WhellIndex].SetActive(true);
        m_UpWhells[m_WhellIndex].SetActive(true);
        m_WhellIndex++;
    }

    public void Success()
    {
        // Stops the pending Wait so its (false, false, 0) call cannot follow this (true, true)
        // one.
        StopAllCoroutines ();
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_UpMan.SetActive(false);
        m_ManDie.SetActive(true);
        OpenWakeWindow(true, true);
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(3);
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        OpenWakeWindow(false, false,0);
    }
}
