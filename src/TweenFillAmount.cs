/*
 * Runs full-screen transitions with a cover image and an eyelid animation with two lid images, all
 * taken lazily from ImageSystem layers 9999, 9997 and 9998. Do picks the effect from a TweenType.
 * Lid effects move the lids through preset rows of infos, and cover effects run coroutines on the
 * cover texture's own component. Skip mode jumps straight to each effect's end state. isBlack
 * records whether the cover is opaque, so Clock and Flash run their closing half only when it
 * isn't; Clock, Flash and Fade update it.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 带有闪烁动画的全屏图片
/// </summary>
[Serializable]
public class TweenFillAmount
{
    /// <summary>
    /// 如果为<c>true</c>，则表示目前屏幕是全黑状态.
    /// </summary>
    public bool isBlack;
    /// <summary>
    /// 动画持续时间
    /// </summary>
    public float time = 1f;
    /// <summary>
    /// Cached layer references, filled on first access by the properties below.
    /// </summary>
    private UITexture texture;
    private TextureInfo _upperLid, _lowerLid;
    /// <summary>
    /// 图片内容
    /// </summary>
    UITexture Texture
    {
        get
        {
            if (texture == null)
            {
                // The cover layer is fetched once, given the "cover" texture and sized 4096 by
                // 4096; later accesses reuse it.
                texture = ImageSystem.instance.GetLayer(9999).mono;
                texture.mainTexture = ImageSystem.instance.GetTexture("cover");
                texture.width = 4096;
                texture.height = 4096;
            }
            return texture;
        }
    }
    /// <summary>
    /// 上眼皮
    /// </summary>
    TextureInfo upperLid
    {
        get
        {
            if (_upperLid == null)
            {
                // Both lids share the "s" texture and are sized by MakePixelPerfect when first
                // fetched.
                _upperLid = ImageSystem.instance.GetLayer(9997);
                _upperLid.mainTexture = ImageSystem.instance.GetTexture("s");
                _upperLid.MakePixelPerfect();
            }
            return _upperLid;
        }
    }
    /// <summary>
    /// 下眼皮
    /// </summary>
    TextureInfo lowerLid
    {
        get
        {
            if (_lowerLid == null)
            {
                _lowerLid = ImageSystem.instance.GetLayer(9998);
                _lowerLid.mainTexture = ImageSystem.instance.GetTexture("s");
                _lowerLid.MakePixelPerfect();
            }
            return _lowerLid;
        }
    }
    /// <summary>
    /// Sets the lids to rows 4/5 and then 2/3 in the same frame, and 0.3 seconds later to rows 0/1,
    /// the pose skip mode uses as open. The delayed calls run on the lids' own components, so
    /// CoverTween's StopAllCoroutines doesn't cancel them.
    /// </summary>
    private void Blink()
    {
        //先往两边打开
        upperLid.Move(infos[4]);
        lowerLid.Move(infos[5]);
        //往两边闭合
        upperLid.Move(infos[2]);
        lowerLid.Move(infos[3]);
        //往中间打开
        upperLid.mono.StartCoroutine(Tools.DelayInvokeToDo(() => upperLid.Move(infos[0]), 0.3f));
        lowerLid.mono.StartCoroutine(Tools.DelayInvokeToDo(() => lowerLid.Move(infos[1]), 0.3f));
    }
    /// <summary>
    /// Opening moves through rows 6/7 then 8/9, and closing through 10/11 then 12/13. Rows 8/9
    /// match the open rows 0/1, and rows 12/13 match the closed rows 2/3, except in their last
    /// value.
    /// </summary>
    private void Vertical(bool invert)
    {
        if (invert)
        {
            //睁开
            upperLid.Move(infos[6]);
            lowerLid.Move(infos[7]);
            upperLid.Move(infos[8]);
            lowerLid.Move(infos[9]);
        }
        else
        {
            //合拢
            upperLid.Move(infos[10]);
            lowerLid.Move(infos[11]);
            upperLid.Move(infos[12]);
            lowerLid.Move(infos[13]);
        }
    }

    public IEnumerator Clock()
    {
        // Radial fill makes the cover sweep in as it darkens, because fillAmount follows alpha
        // below.
        Texture.type = UIBasicSprite.Type.Filled;
        Texture.fillDirection = UIBasicSprite.FillDirection.Radial360;
        if (!isBlack)
        {
            // The fill is inverted while closing and normal while opening below.
            Texture.invert = true;
            float origin = Texture.alpha;
            //慢慢关闭
            for (float timer = 0; timer < 0.5f; timer += Time.deltaTime)
            {
                // Eased over 0.5 s from the current alpha to 1, with fill equal to alpha; starting
                // from 0, both reach 1 together.
                float a = Mathf.Lerp(origin, 1, Ease.Ease_easeOut(timer / 0.5f));
                Texture.alpha = a;
                Texture.fillAmount = a;
                yield return 0;
            }
            // The loop exits before timer reaches 0.5, so the end values are set explicitly.
            Texture.alpha = 1;
            Texture.fillAmount = 1;
            // Holds fully black for 0.4 s in all, setting isBlack halfway through.
            yield return new WaitForSeconds(0.2f);
            isBlack = true;

            yield return new WaitForSeconds(0.2f);
        }

        // Opening starts from whatever alpha the cover has, so an already black cover comes
        // straight here.
        float t = Texture.alpha;
        Texture.invert = false;
        //开启
        for (float timer = 0; timer < 0.5f; timer += Time.deltaTime)
        {
            float a = Mathf.Lerp(t, 0, Ease.Ease_easeOut(timer / 0.5f));
            Texture.alpha = a;
            Texture.fillAmount = a;
            yield return 0;
        }
        Texture.alpha = 0;
        Texture.fillAmount = 0;
        isBlack = false;
    }

    public IEnumerator Flash()
    {
        Texture.type = UIBasicSprite.Type.Simple;
        if (!isBlack)
        {
            float origin = Texture.alpha;
            //慢慢关闭
            for (float timer = 0; timer <= 0.38f; timer += Time.deltaTime)
            {
                // A linear 0.38 s close, then the same 0.4 s black hold as Clock, then a 0.37 s
                // linear open.
                Texture.alpha = Mathf.Lerp(origin, 1, timer / 0.38f);
                yield return 0;
            }
            Texture.alpha = 1;
            yield return new WaitForSeconds(0.2f);
            isBlack = true;
            yield return new WaitForSeconds(0.2f);
        }
        float t = Texture.alpha;
        //开启
        for (float timer = 0; timer <= 0.37f; timer += Time.deltaTime)
        {
            Texture.alpha = Mathf.Lerp(t, 0, timer / 0.37f);
            yield return 0;
        }
        isBlack = false;
        Texture.alpha = 0;
    }
    /// <summary>
    /// 淡入或淡出效果
    /// </summary>
    /// <param name="invert">If set to <c>true</c>, 执行淡出效果.</param>
    private void Fade(bool invert)
    {
        // Doesn't wait: the tween runs for time seconds on the cover component while isBlack is
        // set at once to the end state, so FadeIn reports black while alpha is still rising.
        Texture.type = UIBasicSprite.Type.Simple;
        float origin = Texture.alpha;
        float target = invert ? 0 : 1f;

        Texture.StartCoroutine(Tools.Tween(x => { Texture.alpha = Mathf.Lerp(origin, target, x); }, time, 1f));

        isBlack = !invert;
    }
    /// <summary>
    /// 执行特定的动画
    /// </summary>
    /// <param name="type">Specifies the animation.</param>
    public void Do(TweenType type)
    {
        // Skip mode: Blink and Open snap the lids to rows 0/1, and Close to rows 2/3. FadeIn makes
        // the cover opaque, and every other type, None included, clears it to transparent.
        if (Global.skip)
        {
            switch (type)
            {
                case TweenType.Blink:
                case TweenType.Open:
                    upperLid.Move(infos[0]);
                    lowerLid.Move(infos[1]);
                    return;
                case TweenType.Close:
                    upperLid.Move(infos[2]);
                    lowerLid.Move(infos[3]);

                    return;
                // A running cover coroutine is stopped first so it can't overwrite the end state.
                case TweenType.FadeIn:
                    Texture.StopAllCoroutines();
                    Texture.alpha = 1;
                    Texture.fillAmount = 1;
                    isBlack = true;
                    return;
                default:
                    Texture.StopAllCoroutines();
                    Texture.alpha = 0;
                    isBlack = false;
                    return;
            }
        }
        switch (type)
        {
            case TweenType.Blink:
                Blink();
                break;
            case TweenType.Close:
                Vertical(false);
                break;
            case TweenType.Open:
                Vertical(true);
                break;
            // Outside skip mode, None changes nothing.
            case TweenType.None:
                break;
            default:
                // Clock, Flash, FadeIn, FadeOut and FlashBack reach CoverTween; a type it doesn't
                // list only stops the running cover coroutine.
                CoverTween(type);
                break;
        }
    }
    /// <summary>
    /// Covers 动画的实际操作
    /// </summary>
    /// <param name="cover">Covers.</param>
    private void CoverTween(TweenType cover)
    {
        // Stopping the previous cover coroutine first keeps two effects from writing alpha at
        // once.
        Texture.StopAllCoroutines();
        switch (cover)
        {
            case TweenType.Clock:
                Texture.StartCoroutine(Clock());
                break;
            case TweenType.Flash:
                Texture.StartCoroutine(Flash());
                break;
            case TweenType.FadeIn:
                Fade(false);
                break;
            case TweenType.FadeOut:
                Fade(true);
                break;
            case TweenType.FlashBack:
                // FlashBack drives alpha by Ease_parabola over one second and leaves isBlack
                // unchanged.
                Texture.StartCoroutine(Tools.Tween(x => { Texture.alpha = Ease.Ease_parabola(x); }, 1f, 1f));
                break;
        }
    }
    /// <summary>
    /// Poses for TextureInfo.Move, in pairs: even rows for the upper lid, odd rows for the lower,
    /// with the second and third values of each pair mirrored in sign.
    /// </summary>
    public float[][] infos = new float[][]
    {
        new float[]{0f,-1508f, 1, 1f, 0.25f},//0
        new float[]{0f, 1508f, -1, 1f, 0.25f},//1
         new float[]{0f, 484f, 1, 1f, 0.25f},//2
        new float[]{0f, -484f, -1, 1f, 0.25f},//3
         new float[]{0f, -1508f,1, 1f, 0},//4
        new float[]{0f, 1508f, -1, 1f, 0},//5
         new float[]{0f, 484f, 1, 1f, 0},//6
        new float[]{0f, -484f, -1, 1f, 0},//7
         new float[]{0f, -1508f, 1, 1f, 2f},//8
        new float[]{0f, 1508f, -1, 1f, 2f},//9
         new float[]{0f, -1508f,1, 1f, 0},//10
        new float[]{0f, 1508f, -1, 1f, 0},//11
         new float[]{0f, 484f, 1, 1f, 2f},//12
        new float[]{0f, -484f, -1, 1f, 2f},//13
    };
}
