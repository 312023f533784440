// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenRotation, TweenAlpha): play once in unscaled time.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1, delay;
    public GameObject eventReceiver;
    public string callWhenFinished;
    float time;

    public void Reset()
    {
        time = 0;
        Apply(0);
    }

    void Update()
    {
        time += Time.unscaledDeltaTime;
        if (time < delay) return;
        // The factor here is always linear and plays once, where NGUI's UITweener also offers
        // eased methods and Loop and PingPong styles.
        float factor = duration > 0 ? Mathf.Clamp01((time - delay) / duration) : 1;
        Apply(factor);
        if (factor < 1) return;
        enabled = false;
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
    }

    protected abstract void Apply(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Apply(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Apply(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void Apply(float f) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f)); }
}

public class TweenAlpha : UITweener
{
    public float from = 1, to = 1;

    protected override void Apply(float f)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.color.a = from + (to - from) * f;
    }
}
