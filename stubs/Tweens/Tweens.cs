// Small working replacement for the tween library that the scripts use: TweenAlpha, TweenPosition
// and TweenScale. Written from the scripts' calls: each frame a playing tween moves tweenFactor toward
// 1 (forward) or 0 (reverse) by deltaTime / duration and applies the value between from and to.
using UnityEngine;
using UnityEngine.UI;

public abstract class Tweener : MonoBehaviour
{
    public float duration = 1f;

    float factor;
    int direction = 1;
    bool playing;

    public float tweenFactor
    {
        get => factor;
        set => factor = System.Math.Clamp(value, 0f, 1f);
    }

    public void PlayForward()
    {
        direction = 1;
        playing = true;
    }

    public void PlayReverse()
    {
        direction = -1;
        playing = true;
    }

    /// <summary>Goes back to the start of the current direction and shows that value.</summary>
    public void ResetToBeginning()
    {
        factor = direction > 0 ? 0f : 1f;
        Apply(factor);
    }

    void Update()
    {
        if (!playing) return;
        tweenFactor = duration > 0f ? factor + direction * Time.deltaTime / duration : (direction > 0 ? 1f : 0f);
        Apply(factor);
        if (factor == (direction > 0 ? 1f : 0f)) playing = false;
    }

    protected abstract void Apply(float t);
}

public class TweenAlpha : Tweener
{
    public float from = 0f, to = 1f;

    protected override void Apply(float t)
    {
        float alpha = from + (to - from) * t;
        CanvasGroup group = GetComponent<CanvasGroup>();
        if (group != null) group.alpha = alpha;
        Image image = GetComponent<Image>();
        if (image != null) image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
    }
}

public class TweenPosition : Tweener
{
    public Vector3 from, to;

    protected override void Apply(float t) => transform.localPosition = Vector3.Lerp(from, to, t);
}

public class TweenScale : Tweener
{
    public Vector3 from = Vector3.zero, to = Vector3.one;

    protected override void Apply(float t) => transform.localScale = Vector3.Lerp(from, to, t);
}
