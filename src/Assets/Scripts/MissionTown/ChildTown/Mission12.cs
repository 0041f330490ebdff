/*
 * Scene handlers for a multi-ending puzzle. Btn_Start makes the clock pointer turn for 12 seconds,
 * and if nothing has been clicked by then it plays a default ending. Each click handler raises
 * UIRoot's input mask, stops the pointer, chains tweens that usually slide m_PanelsTrans 1280 left
 * to the next panel, and ends in OpenWakeWindow. The "PoketDoor" item is taken by Btn_GetPoketDoor
 * and placed by either use handler, which shows a door that then leads to its own ending.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Mission12 : MissionBase
{
    public Image m_ManStandImage;

    public Image m_ManLookClock;

    public Image m_BedTableOpen;

    public Image m_OfficeTableOpen;

    public Image m_DoorManImage;

    public Image m_DoorOpenImage;

    public Image m_OfficeDoorOpen;

    //获取道具
    public Image m_SetDoorTrigger;
    public Image m_PoketDoorImage;
    public Image m_DemensionTrigger;

    //空间黑洞关卡
    public Image m_DemensionDoorImage;
    public Image m_DemensionDoorOpen;
    public Image m_DemensinOfficeDoor;
    public Image m_OfficeDemensionDoorOpen;
    public Image m_DemensionManImage;

    //自己形成黑洞
    public Image m_SuccessDimensionDoor;
    public Image m_SuccessDimensionOpen;
    public Image m_SleepDimensionDoor;
    public Image m_SleepDimensionOpen;
    public Image m_SleepMan;
    public Image m_SuccessMan;
    public Image m_BossMan;

    //开始
    public Image m_Trigger;

    public Sprite m_DoorSprite;

    public RectTransform m_TableManTrans;

    public RectTransform m_FlashManTrans;

    public RectTransform m_SendManTrans;

    public RectTransform m_PointerTrans;

    public RectTransform m_ManDragonflyTrans;

    //开始
    public void Btn_Start()
    {
        // The mask blocks clicks while the man looks at the clock and is lowered once that image
        // has shown.
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_Trigger.raycastTarget = false;
        m_ManLookClock.ShowImage().OnComplete(() =>
        {
            UIRoot.Instance.m_InputMask.raycastTarget = false;
            m_ManStandImage.HideImage().SetDelay(1);
            m_ManLookClock.HideImage().SetDelay(1f);
        });

        // The pointer turns 30 degrees over 10 seconds after a 2 second delay, so this ending
        // comes about 12 seconds after start. Every click handler calls m_PointerTrans.DOKill(),
        // which drops this tween before its OnComplete runs.
        m_PointerTrans.DORotate(new Vector3(0, 0, -30), 10, RotateMode.WorldAxisAdd).SetDelay(2)
            .OnComplete(() =>
            {
                // A lowered mask means no other handler has started its ending, so the default
                // sequence can still run.
                if (!UIRoot.Instance.m_InputMask.raycastTarget)
                {
                    UIRoot.Instance.m_InputMask.raycastTarget = true;
                    m_PanelsTrans.DOAnchorPosX(-1280f, 0.5f).OnComplete(() =>
                    {
                        m_FlashManTrans.DOAnchorPos(new Vector2(69, -265), 0.5f).OnComplete(() =>
                        {
                            // With the default worldPositionStays, m_SendManTrans keeps its place
                            // on screen and becomes a sibling of m_FlashManTrans, so the next move
                            // of m_FlashManTrans leaves it behind.
                            m_SendManTrans.SetParent(m_FlashManTrans.parent);
                            m_FlashManTrans.DOAnchorPos(new Vector2(-571, 666), 1f);
                            OpenWakeWindow(false, false, 1);
                        });
                    });
                }
            });
    }

    /******* 直接形成空间黑洞 *******/

    //使用道具
    public void Btn_SetSuccessDimension()
    {
        // Only acts when "PoketDoor" is the selected bag item; otherwise the click does nothing.
        if (m_Bag.IsSelect("PoketDoor"))
        {
            m_SuccessDimensionDoor.Visiable(true);
            m_Bag.UseItem();
        }
    }

    //成功点击
    public void Btn_SuccessDimensionClick()
    {
        // This is the only ending in this file that calls OpenWakeWindow with (true, true).
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_PointerTrans.DOKill();
        m_SuccessDimensionOpen.Visiable();
        m_SuccessMan.Visiable();
        // The man walks 200 left through the opened door, and then the sleeping man is moved out
        // through the second door after a 1 second delay.
        m_SuccessMan.rectTransform.DOAnchorPosX(-200, 0.5f).OnComplete(() =>
        {
            m_SleepDimensionDoor.Visiable();
            m_SleepDimensionOpen.Visiable();
            m_SleepMan.rectTransform.DOAnchorPos(new Vector2(2.3f, -53), 0.5f).SetDelay(1f).OnComplete(() =>
            {
                m_SleepDimensionDoor.InVisiable();
                m_SleepDimensionOpen.InVisiable();
                OpenWakeWindow(true, true, 1);
            });
        });
    }
    /******* 通过关卡形成空间黑洞关卡 *******/

    //获取道具
    public void Btn_GetPoketDoor()
    {
        // Turning off the trigger's raycast keeps the item from being picked up twice.
        m_DemensionTrigger.raycastTarget = false;
        m_PoketDoorImage.HideImage();
        m_Bag.GetItem(new ItemInfo("PoketDoor", m_DoorSprite));
    }

    //使用道具
    public void Btn_SetPoketDoor()
    {
        if (m_Bag.IsSelect("PoketDoor"))
        {
            m_DemensionDoorImage.Visiable(true);
            m_Bag.UseItem();
        }
    }

    //点击空间门
    public void Btn_DemensionDoorClick()
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_PointerTrans.DOKill();
        m_DemensinOfficeDoor.Visiable();
        m_DemensionDoorOpen.Visiable();
        m_DemensionManImage.Visiable();
        // The man shrinks to zero and is moved to (623, -204) while at zero size. He then grows
        // back after the panels slide, so he seems to come out of the office door.
        m_DemensionManImage.rectTransform.DOScale(Vector3.zero, 0.5f).OnComplete(() =>
        {
            m_DemensionManImage.rectTransform.anchoredPosition = new Vector2(623, -204);
            m_PanelsTrans.DOAnchorPosX(-1280f, 0.5f).OnComplete(() =>
            {
                m_OfficeDemensionDoorOpen.Visiable();
                m_DemensionManImage.rectTransform.DOScale(Vector3.one, 0.5f);
                OpenWakeWindow(false, false, 1f);
            });
        });
    }

    //点击窗户
    public void Btn_WindowClick()
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_PointerTrans.DOKill();
        // Moving and shrinking overlap. The shrink starts halfway through the 1 second move, and
        // the man is placed at (847, 228) before the slide so he can fly in to (669, -217).
        m_ManDragonflyTrans.DOAnchorPos(new Vector2(201, 228), 1f);
        m_ManDragonflyTrans.DOScale(Vector3.zero, 0.5f).SetDelay(0.5f).OnComplete(() =>
        {
            m_ManDragonflyTrans.anchoredPosition = new Vector2(847, 228);
            m_PanelsTrans.DOAnchorPosX(-1280f, 0.5f).OnComplete(() =>
            {
                m_ManDragonflyTrans.DOAnchorPos(new Vector2(669, -217), 1f);
                m_ManDragonflyTrans.DOScale(Vector3.one, 1f).OnComplete(() =>
                {
                    OpenWakeWindow(false, false, 1f);
                });
            });
        });
    }

    //点击桌子
    public void Btn_TableClick()
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_PointerTrans.DOKill();
        m_BedTableOpen.Visiable();
        m_TableManTrans.GetComponent<Image>().Visiable();
        // This uses the same shrink, move and grow pattern as the door handlers, with the man
        // reappearing at (1307, -44) on the office panel.
        m_TableManTrans.DOScale(Vector3.zero, 0.5f).OnComplete(() =>
        {
            m_TableManTrans.anchoredPosition = new Vector2(1307, -44);
            m_PanelsTrans.DOAnchorPosX(-1280f, 0.5f).OnComplete(() =>
            {
                m_OfficeTableOpen.Visiable();
                m_TableManTrans.DOScale(Vector3.one, 0.5f);
                OpenWakeWindow(false, false, 1f);
            });
        });
    }

    //点击大门
    public void Btn_DoorClick()
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_PointerTrans.DOKill();
        m_DoorOpenImage.Visiable();
        m_DoorManImage.Visiable();
        // The man shrinks out at the front door and grows back at (459, 68) once the office panel
        // is in view.
        m_DoorManImage.rectTransform.DOScale(Vector3.zero, 0.5f).OnComplete(() =>
        {
            m_DoorManImage.rectTransform.anchoredPosition = new Vector2(459, 68);
            m_PanelsTrans.DOAnchorPosX(-1280f, 0.5f).OnComplete(() =>
            {
                m_OfficeDoorOpen.Visiable();
                m_DoorManImage.rectTransform.DOScale(Vector3.one, 0.5f);
                OpenWakeWindow(false, false, 1f);
            });
        });
    }
}
