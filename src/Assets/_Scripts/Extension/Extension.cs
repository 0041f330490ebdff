/*
 * Extension methods that wrap DOTween and uGUI calls for UI fades, instant alpha changes,
 * localized text and activation. Every fade or alpha helper first calls DOComplete on its target.
 * Any tween still running on that Image or Text therefore jumps to its end before the new change,
 * and the later call wins. Fades last one second and return their Tweener so callers can chain
 * callbacks. The instant helpers change only alpha and keep the RGB channels.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Extension
{
    /// <summary>
    /// 切换文本语言
    /// </summary>
    public static void SetText(this Text text, TextID textId)
    {
        // The enum's integer value, turned into a decimal string, is the lookup key: an enum
        // member valued 12 looks up "12".
        text.text = LanguageManager.Instance.GetText(((int)textId).ToString());
    }

    /// <summary>
    /// 图片渐显
    /// </summary>
    public static Tweener ShowImage(this Image image)
    {
        image.DOComplete();
        return image.DOFade(1, 1);
    }

    /// <summary>
    /// 图片渐隐
    /// </summary>
    public static Tweener HideImage(this Image image)
    {
        image.DOComplete();
        return image.DOFade(0, 1);
    }

    /// <summary>
    /// 图片渐显
    /// </summary>
    public static Tweener ShowImage(this Image image, bool raycastTarget)
    {
        image.DOComplete();
        // raycastTarget changes at once, before the fade starts, so the image blocks or passes
        // clicks for the whole second of the fade.
        image.raycastTarget = raycastTarget;
        return image.DOFade(1, 1);
    }

    /// <summary>
    /// 图片渐隐
    /// </summary>
    public static Tweener HideImage(this Image image, bool raycastTarget)
    {
        image.DOComplete();
        image.raycastTarget = raycastTarget;
        return image.DOFade(0, 1);
    }

    public static void HideRawImage(this RawImage image)
    {
        image.DOComplete();
        // This one returns nothing and deactivates the object only when the one-second fade to
        // zero completes.
        image.DOFade(0, 1).OnComplete(() => { image.gameObject.SetActive(false); });
    }

    /// <summary>
    /// 图片瞬间隐
    /// </summary>
    public static void InVisiable(this Image image)
    {
        image.DOComplete();
        // Color is a struct, so it is copied, its alpha edited and the copy assigned back;
        // assigning image.color.a directly would not compile.
        Color color = image.color;
        color.a = 0;
        image.color = color;
    }

    /// <summary>
	/// 图片瞬间隐
	/// </summary>
    public static void InVisiable(this Image image, bool raycastTarget)
    {
        image.DOComplete();
        Color color = image.color;
        color.a = 0;
        image.color = color;
        image.raycastTarget = raycastTarget;
    }

    /// <summary>
    /// 图片瞬间现
    /// </summary>
    public static void Visiable(this Image image)
    {
        image.DOComplete();
        Color color = image.color;
        color.a = 1;
        image.color = color;
    }

    /// <summary>
    /// 图片瞬间现
    /// </summary>
    public static void Visiable(this Image image, bool raycastTarget)
    {
        image.DOComplete();
        Color color = image.color;
        color.a = 1;
        image.color = color;
        image.raycastTarget = raycastTarget;
    }

    public static Tweener PasswordRight(this Text text)
    {
        text.DOComplete();
        // Replaces the whole string with a check mark over half a second, showing scrambled
        // characters from all character sets while it types.
        return text.DOText("✓", 0.5f, scrambleMode: ScrambleMode.All);
    }


    /// <summary>
    /// 文本字体渐隐
    /// </summary>
    public static Tweener HideText(this Text text)
    {
        text.DOComplete();
        return text.DOFade(0, 1);
    }

    /// <summary>
    /// 文本字体渐显
    /// </summary>
    public static Tweener ShowText(this Text text)
    {
        text.DOComplete();
        return text.DOFade(1, 1);
    }

    /// <summary>
    /// 文本字体渐隐
    /// </summary>
    public static Tweener HideText(this Text text, bool raycastTarget)
    {
        text.DOComplete();
        text.raycastTarget = raycastTarget;
        return text.DOFade(0, 1);
    }

    /// <summary>
    /// 文本字体渐显
    /// </summary>
    public static Tweener ShowText(this Text text, bool raycastTarget)
    {
        text.DOComplete();
        text.raycastTarget = raycastTarget;
        return text.DOFade(1, 1);
    }

    /// <summary>
    /// 文本字体瞬间隐
    /// </summary>
    public static void InVisiable(this Text text)
    {
        text.DOComplete();
        Color color = text.color;
        color.a = 0;
        text.color = color;
    }

    /// <summary>
    /// 文本字体瞬间现
    /// </summary>
    public static void Visiable(this Text text)
    {
        text.DOComplete();
        Color color = text.color;
        color.a = 1;
        text.color = color;
    }

    /// <summary>
    /// 显示或隐藏组件所在物体
    /// </summary>
    public static void SetActive(this Component component, bool value)
    {
        // Lets any component toggle the GameObject it sits on.
        component.gameObject.SetActive(value);
    }
}
