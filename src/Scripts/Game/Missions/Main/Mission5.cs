/*
 * Runs a slingshot puzzle: items picked up in the scene go into the bag, one selected item at a
 * time can be loaded, and clicking the man or the ball player fires it. The five m_Set flags
 * record what is loaded, and they index m_SetImages as 0 bird, 1 airplane, 2 game console, 3 ball,
 * 4 man. Btn_SetSlingShot sets a flag only when all five are false, so at most one is true at a
 * time. Clicking the slingshot again returns the loaded item to the bag. Bird, airplane or console
 * fired at the man are caught, the ball knocks him out, and the man himself can only be fired at
 * the ball player, who appears after Btn_XClick.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Mission5 : MissionBase
{
    public Image m_ManImage;

    public Image m_BirdImage;

    public Image m_AirPlaneImage;

    public Image m_GameConsoloImage;

    public Image[] m_TableImages;

    public Image m_BallImage;

    public Image m_XImage;

    public Image m_BallPlayerImage;

    public Image m_BallPlayerHitImage;

    public Image m_ManGetImage;

    public Image[] m_GetImages;

    public Image[] m_SetImages;

    public Image m_ShotTrigger;

    public Image m_StraightImage;

    public Image m_BendImage;

    public Image m_ManOutImage;

    public Sprite m_GameConsoloSprite;

    public Sprite m_AirPlaneSprite;

    public Sprite m_BirdSprite;

    public Sprite m_ManSprite;

    public Sprite m_BallSprite;

    /// <summary>
    /// Set by the first click on the man when nothing is loaded; after that, the same click picks
    /// the man up as a bag item.
    /// </summary>
    bool m_LeftBall = false;

    bool m_SetBird = false;

    bool m_SetAirPlane = false;

    bool m_SetGameConsolo = false;

    bool m_SetBall = false;

    bool m_SetMan = false;

    public void Btn_XClick()
    {
        // Tilts the X image 45 degrees about x while lowering it to y = -61 over 0.5 s, and shows
        // the ball player only when the move finishes.
        m_XImage.rectTransform.DORotate(new Vector3(45, 0, 0), 0.5f);
        m_XImage.rectTransform.DOAnchorPosY(-61, 0.5f).OnComplete(()=> 
        {
            m_BallPlayerImage.ShowImage(true);
        });
    }

    public void Btn_BallPlayerClick()
    {
        // Only a loaded man reacts. The shot flies to (91, 576) in 0.2 s and swaps in the hit
        // image, then leaves to x = -400 in another 0.2 s before OpenWakeWindow(true, true), 0.4 s
        // after the click.
        if (m_SetMan)
        {
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            m_SetMan = false;
            m_ShotTrigger.raycastTarget = false;
            m_SetImages[4].rectTransform.DOAnchorPos(new Vector2(91, 576), 0.2f).OnComplete(()=>
            {
                m_BallPlayerHitImage.Visiable();
                m_BallPlayerImage.InVisiable();
                m_SetImages[4].rectTransform.DOAnchorPosX(-400, 0.2f).OnComplete(()=>
                {
                    OpenWakeWindow(true, true);
                });
            });
        }
    }

    public void Btn_ManClick()
    {
        // The first three branches differ only in their index. The loaded image flies to (-5, 583)
        // while shrinking to half size in 0.1 s, then is replaced by the matching m_GetImages
        // entry and the man's catching image before OpenWakeWindow(false, false). Each branch
        // clears its flag at once, so a second click during the animation no longer takes it.
        if (m_SetBird)
        {
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            m_SetBird = false;
            m_SetImages[0].rectTransform.DOAnchorPos(new Vector2(-5, 583), 0.1f);
            m_SetImages[0].rectTransform.DOScale(new Vector3(0.5f, 0.5f, 0.5f),0.1f).OnComplete(()=> 
            {
                m_SetImages[0].InVisiable();
                m_GetImages[0].Visiable();
                m_ManImage.InVisiable(false);
                m_ManGetImage.Visiable();

                OpenWakeWindow(false, false);
            });
        }
        else if (m_SetAirPlane)
        {
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            m_SetAirPlane = false;
            m_SetImages[1].rectTransform.DOAnchorPos(new Vector2(-5, 583), 0.1f);
            m_SetImages[1].rectTransform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.1f).OnComplete(() =>
            {
                m_SetImages[1].InVisiable();
                m_GetImages[1].Visiable();
                m_ManImage.InVisiable(false);
                m_ManGetImage.Visiable();

                OpenWakeWindow(false, false);
            });
        }
        else if (m_SetGameConsolo)
        {
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            m_SetGameConsolo = false;
            m_SetImages[2].rectTransform.DOAnchorPos(new Vector2(-5, 583), 0.1f);
            m_SetImages[2].rectTransform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.1f).OnComplete(() =>
            {
                m_SetImages[2].InVisiable();
                m_GetImages[2].Visiable();
                m_ManImage.InVisiable(false);
                m_ManGetImage.Visiable();

                OpenWakeWindow(false, false);
            });
        }
        else if (m_SetBall)
        {
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            m_SetBall = false;
            // The ball reaches the same point, then drops to y = 264 with a bounce over 1 s. It
            // then shakes for 3 s (z strength 90, vibrato 5, randomness 45, fading out) before the
            // knocked-out image and OpenWakeWindow, about 4.1 s after the click.
            m_SetImages[3].rectTransform.DOAnchorPos(new Vector2(-5, 583), 0.1f).OnComplete(()=>
            {
                m_ManImage.InVisiable(false);

                m_SetImages[3].rectTransform.DOAnchorPosY(264, 1).SetEase(Ease.OutBounce).OnComplete(()=>
                {
                    m_SetImages[3].rectTransform.DOShakeRotation(3, new Vector3(0, 0, 90), 5, 45, true).OnComplete(()=>
                    {
                        m_SetImages[3].InVisiable();
                        m_ManOutImage.Visiable();
                        OpenWakeWindow(false, false);
                    });
                });
            });
        }
        else
        {
            // With nothing loaded, both paths return, so the trigger line below is not reached.
            if (m_LeftBall)
            {
                m_ManImage.HideImage(false);
                m_Bag.GetItem(new ItemInfo("Man", m_ManSprite, ItemType.Normal), true);
                return;
            }
            else
            {
                // The first unloaded click drops the ball to y = 25 with a bounce while sliding it
                // to x = -216.5 over 1 s.
                m_BallImage.rectTransform.DOAnchorPosY(25, 1).SetEase(Ease.OutBounce);
                m_BallImage.rectTransform.DOAnchorPosX(-216.5f, 1);
                m_LeftBall = true;
                return;
            }
        }
        // Reached only after one of the four firing branches, so the shot trigger stops taking
        // raycasts once a shot is under way.
        m_ShotTrigger.raycastTarget = false;
    }

    public void Btn_GetBall()
    {
        m_BallImage.HideImage(false);
        m_Bag.GetItem(new ItemInfo("Ball", m_BallSprite, ItemType.Normal), true);
    }

    public void Btn_GetGameConsolo()
    {
        m_Bag.GetItem(new ItemInfo("GameConsolo", m_GameConsoloSprite, ItemType.Normal), true);
        m_GameConsoloImage.HideImage(false);
    }

    public void Btn_GetAirPlane()
    {
        m_Bag.GetItem(new ItemInfo("AirPlane", m_AirPlaneSprite, ItemType.Normal), true);
        m_AirPlaneImage.HideImage(false);
    }

    public void Btn_GetBird()
    {
        m_Bag.GetItem(new ItemInfo("Bird", m_BirdSprite, ItemType.Normal), true);
        m_BirdImage.HideImage(false);
    }

    public void Btn_OpenLeftTable()
    {
        // The left table only hides its cover image; the right one also shows the game console for
        // Btn_GetGameConsolo.
        m_TableImages[0].Visiable(false);
    }

    public void Btn_OpenRightTable()
    {
        m_TableImages[1].Visiable(false);
        m_GameConsoloImage.Visiable(true);
    }

    public void Btn_SetSlingShot()
    {
        // When an item is loaded, the click unloads it: its image hides, the item goes back to the
        // bag through GetItem, and the slingshot is drawn straight again.
        if (m_SetBird)
        {
            m_SetImages[0].InVisiable();
            m_Bag.GetItem(new ItemInfo("Bird", m_BirdSprite, ItemType.Normal), true);

            m_SetBird = false;
            m_StraightImage.Visiable();
            m_BendImage.InVisiable();
        }
        else if (m_SetAirPlane)
        {
            m_SetImages[1].InVisiable();
            m_Bag.GetItem(new ItemInfo("AirPlane", m_AirPlaneSprite, ItemType.Normal), true);
            m_SetAirPlane = false;

            m_StraightImage.Visiable();
            m_BendImage.InVisiable();
        }
        else if (m_SetGameConsolo)
        {
            m_SetImages[2].InVisiable();
            m_Bag.GetItem(new ItemInfo("GameConsolo", m_GameConsoloSprite, ItemType.Normal), true);
            m_SetGameConsolo = false;

            m_StraightImage.Visiable();
            m_BendImage.InVisiable();
        }
        else if (m_SetBall)
        {
            m_SetImages[3].InVisiable();
            m_Bag.GetItem(new ItemInfo("Ball", m_BallSprite, ItemType.Normal), true);
            m_SetBall = false;

            m_StraightImage.Visiable();
            m_BendImage.InVisiable();
        }
        else if (m_SetMan)
        {
            m_SetImages[4].InVisiable();
            m_Bag.GetItem(new ItemInfo("Man", m_ManSprite, ItemType.Normal), true);
            m_SetMan = false;

            m_StraightImage.Visiable();
            m_BendImage.InVisiable();
        }
        else
        {
            // Checked in this order, so only the first matching selection is loaded.
            if (m_Bag.IsSelect("Bird"))
            {
                m_SetBird = true;
                m_SetImages[0].Visiable();
            }
            else if (m_Bag.IsSelect("AirPlane"))
            {
                m_SetAirPlane = true;
                m_SetImages[1].Visiable();
               
            }
            else if (m_Bag.IsSelect("GameConsolo"))
            {
                m_SetGameConsolo = true;
                m_SetImages[2].Visiable();
                
            }
            else if (m_Bag.IsSelect("Ball"))
            {
                m_SetBall = true;
                m_SetImages[3].Visiable();
               
            }
            else if (m_Bag.IsSelect("Man"))
            {
                m_SetMan = true;
                m_SetImages[4].Visiable();
               
            }
            else
            {
                // With no listed item selected nothing changes, and UseItem is not called.
                return;
            }
            // Reached only when a listed item was loaded. The slingshot is drawn bent and UseItem
            // consumes the selected bag item; the unloading branches above give it back.
            m_StraightImage.InVisiable();
            m_BendImage.Visiable();
            m_Bag.UseItem();
        }
    }
}
