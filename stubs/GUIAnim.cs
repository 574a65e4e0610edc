// Stand-in for GUIAnim and GUIAnimSystem, the base classes of the GUI Animator asset.
using System;
using System.Collections;
using UnityEngine;

public class GUIAnim : MonoBehaviour
{
    const float duration = 0.5f;
    static readonly Vector3 moveOffset = new Vector3(0, -100, 0), rotateAngles = new Vector3(0, 0, 90);
    Vector3 restPosition, restRotation, restScale;
    float restAlpha;
    CanvasGroup group;
    int running;
    Coroutine scaleLoop, fadeLoop;

    void Awake()
    {
        Anim_Awake();
    }

    void Start()
    {
        Anim_Start();
    }

    public virtual void Anim_Awake()
    {
        restPosition = transform.localPosition;
        restRotation = transform.localEulerAngles;
        restScale = transform.localScale;
        group = GetComponent<CanvasGroup>();
        restAlpha = group.alpha;
    }

    public virtual void Anim_Start() { }

    // Each step sets its property at k, from 0 (the out value) to 1 (rest).
    void Move(float k) { transform.localPosition = restPosition + moveOffset * (1 - k); }
    void Rotate(float k) { transform.localEulerAngles = restRotation + rotateAngles * (1 - k); }
    void Scale(float k) { transform.localScale = restScale * k; }
    void Fade(float k) { group.alpha = restAlpha * k; }

    IEnumerator Step(Action<float> apply, bool isIn, Action complete)
    {
        running++;
        for (float time = 0; time < duration; time += Time.deltaTime)
        {
            var t = time / duration;
            var eased = t * t * (3 - 2 * t);
            apply(isIn ? eased : 1 - eased);
            yield return null;
        }
        apply(isIn ? 1 : 0);
        complete();
        if (--running == 0)
        {
            if (isIn) Anim_In_AllComplete(); else Anim_Out_AllComplete();
        }
    }

    public virtual void Anim_In_Move() { StartCoroutine(Step(Move, true, Anim_In_MoveComplete)); }
    public virtual void Anim_In_MoveComplete() { }
    public virtual void Anim_In_Rotate() { StartCoroutine(Step(Rotate, true, Anim_In_RotateComplete)); }
    public virtual void Anim_In_RotateComplete() { }
    public virtual void Anim_In_Scale() { StartCoroutine(Step(Scale, true, Anim_In_ScaleComplete)); }
    public virtual void Anim_In_ScaleComplete() { }
    public virtual void Anim_In_Fade() { StartCoroutine(Step(Fade, true, Anim_In_FadeComplete)); }
    public virtual void Anim_In_FadeComplete() { }
    public virtual void Anim_In_AllComplete() { }

    public virtual void Anim_Out_Move() { StartCoroutine(Step(Move, false, Anim_Out_MoveComplete)); }
    public virtual void Anim_Out_MoveComplete() { }
    public virtual void Anim_Out_Rotate() { StartCoroutine(Step(Rotate, false, Anim_Out_RotateComplete)); }
    public virtual void Anim_Out_RotateComplete() { }
    public virtual void Anim_Out_Scale() { StartCoroutine(Step(Scale, false, Anim_Out_ScaleComplete)); }
    public virtual void Anim_Out_ScaleComplete() { }
    public virtual void Anim_Out_Fade() { StartCoroutine(Step(Fade, false, Anim_Out_FadeComplete)); }
    public virtual void Anim_Out_FadeComplete() { }
    public virtual void Anim_Out_AllComplete() { }

    // The idle loops pulse from rest (p = 0) to p = 1 and back, once a second, after the delay.
    IEnumerator Loop(float delay, Action<float> apply)
    {
        for (var time = -delay; ; time += Time.deltaTime)
        {
            if (time >= 0)
            {
                apply((1 - (float)Math.Cos(2 * Math.PI * time)) / 2);
            }
            yield return null;
        }
    }

    public virtual void Anim_Idle_ScaleLoop(float delay) { scaleLoop = StartCoroutine(Loop(delay, p => Scale(1 + p / 10))); }
    public virtual void Anim_Idle_StopScaleLoop() { StopCoroutine(scaleLoop); Scale(1); }
    public virtual void Anim_Idle_FadeLoop(float delay) { fadeLoop = StartCoroutine(Loop(delay, p => Fade(1 - p / 2))); }
    public virtual void Anim_Idle_StopFadeLoop() { StopCoroutine(fadeLoop); Fade(1); }
}

public class GUIAnimSystem : MonoBehaviour
{
}
