/*
 * Plays an Image as a flip-book of sprites in a coroutine, forward or ping-pong, then disables or
 * destroys its object or leaves it as is. Play caches the Image and starts AnimStart, and enabling
 * the object calls Play when m_PlayOnEnable is set. m_PlaySpd is the wait in seconds between
 * frames. Each frame resizes the Image to the sprite's native size.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PlayFrameBySprites : MonoBehaviour
{
    private Image m_MyImage;
    public Sprite[] m_SpriteList;
    public PlayFrameType m_PlayType;
    public PlayFrameEndType m_EndType;
    public bool m_PlayOnEnable = true;
    /// <summary>
    /// Counted down once per cycle. A negative value moves away from zero, so the default -1 keeps
    /// looping, and 0 plays nothing.
    /// </summary>
    public int m_RepeatTime = -1;
    [Range(0, 1)]
    public float m_PlaySpd;
    public float m_Delay;

    void OnEnable()
    {
        if (m_PlayOnEnable) Play();
    }

    public void Play()
    {
        if (m_MyImage == null) m_MyImage = GetComponent<Image>();
        StartCoroutine("AnimStart");
    }

    public void Stop()
    {
        StopCoroutine("AnimStart");
    }

    void End()
    {
        switch (m_EndType)
        {
            case PlayFrameEndType.Disable:
                gameObject.SetActive(false); break;
            case PlayFrameEndType.Destroy:
                Destroy(gameObject); break;
        }
    }

    IEnumerator AnimStart()
    {
        if (m_Delay > 0)
        {
            // The image is hidden during the delay so nothing shows before the first frame.
            m_MyImage.enabled = false;
            yield return new WaitForSeconds(m_Delay);
            m_MyImage.enabled = true;
        }
        switch (m_PlayType)
        {
            case PlayFrameType.Forward:
                for (int time = m_RepeatTime; time != 0; time--)
                {
                    for (int i = 0; i < m_SpriteList.Length; i++)
                    {
                        m_MyImage.overrideSprite = m_SpriteList[i];
                        m_MyImage.SetNativeSize();
                        yield return new WaitForSeconds(m_PlaySpd);
                    }
                }
                End();
                break;
            case PlayFrameType.PingPong:
                int direction = 1;

                for (int time = m_RepeatTime, index = 0; time != 0; )
                {
                    m_MyImage.overrideSprite = m_SpriteList[index];
                    m_MyImage.SetNativeSize();
                    index += direction;
                    if (index > m_SpriteList.Length - 1 || index < 0)
                    {
                        direction = -direction;
                        // At either end the direction flips and the index steps back past the end
                        // sprite, so that sprite isn't shown twice: 3 sprites with 2 repeats show
                        // 0, 1, 2, 1, 0.
                        index += 2 * direction;
                        time--;
                    }
                    yield return new WaitForSeconds(m_PlaySpd);
                }
                End();
                break;
            default:
                End();
                break;
        }
    }
}
