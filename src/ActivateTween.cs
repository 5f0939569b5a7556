/*
 * Plays paired in and out tweens on a UI object, using the position, alpha or scale pair chosen by
 * type. Two flags record which direction was last started. Each play method first disables the
 * opposite tween of the same kind, then rewinds and starts its own, so the two never drive the
 * same property at once. With CheckTweenStatus set, the flags let a repeat request for the current
 * direction be skipped. ResetTweenCall and AddTweenCall together swap the completion callbacks on
 * all six tweens.
 */
using System.Collections.Generic;
using UnityEngine;
public class ActivateTween : MonoBehaviour //attached to any button or wid in game that needs to have a tween action, can be place anywhere
{
    /// <summary>
    /// When true, a play request for the direction the flags already record is ignored; when false,
    /// every call restarts its tween.
    /// </summary>
    public bool CheckTweenStatus;
    /// <summary>
    /// OnTweenAct marks that an out tween was last started or set, InTweenAct that an in tween was;
    /// every method keeps at most one of them true.
    /// </summary>
    public bool OnTweenAct;
    public bool InTweenAct;

    public TweenPosition outTween;
    public TweenPosition inTween;

    public TweenAlpha outAlphaTween;
    public TweenAlpha inAlphaTween;

    public TweenScale outScaleTween;
    public TweenScale inScaleTween;

    /// <summary>
    /// Picks which pair the play methods use; the other pairs are never touched by them and may be
    /// left unassigned.
    /// </summary>
    public TweenType type;
    /// <summary>
    /// When set, out plays switch this object's collider off and in plays switch it back on, so the
    /// widget takes no clicks while out.
    /// </summary>
    public bool ActDeacCollider;

    private Collider MyCollider;

    void Awake()
    {//force an update to UIAnchor, because it only runs in editor, when object is turned off
        OnTweenAct = false;
        InTweenAct = false;
        MyCollider = gameObject.GetComponent<Collider>();
        var anchor = gameObject.GetComponent<UIAnchor>();
        if (anchor != null)
        {
            anchor.SetForcePos();
            Destroy(anchor);
        }
    }

    /// <summary>
    /// Jumps to the out tween's end position without animating and records the out state; it reads
    /// outTween whatever the type is, so outTween must be assigned.
    /// </summary>
    public void ResetToOut()
    {
        InTweenAct = false;
        OnTweenAct = true;
        gameObject.transform.localPosition = outTween.to;
    }

    public void ResetToIn()
    {
        InTweenAct = true;
        OnTweenAct = false;
        gameObject.transform.localPosition = inTween.to;
    }

    /// <summary>
    /// Gives every assigned tween a new empty completion list, dropping earlier callbacks; call it
    /// before AddTweenCall to replace callbacks rather than stack them.
    /// </summary>
    public void ResetTweenCall()
    {
        if (inTween != null) inTween.onFinished = new List<EventDelegate>();
        if (inScaleTween != null) inScaleTween.onFinished = new List<EventDelegate>();
        if (inAlphaTween != null) inAlphaTween.onFinished = new List<EventDelegate>();
        if (outTween != null) outTween.onFinished = new List<EventDelegate>();
        if (outScaleTween != null) outScaleTween.onFinished = new List<EventDelegate>();
        if (outAlphaTween != null) outAlphaTween.onFinished = new List<EventDelegate>();
    }

    /// <summary>
    /// Adds the same delegate to all assigned in and out tweens, so it fires after whichever one
    /// finishes; a null delegate adds nothing.
    /// </summary>
    public void AddTweenCall(EventDelegate temp)
    {
        if (inTween != null && temp != null)
        {
            inTween.onFinished.Add(temp);
        }
        if (inAlphaTween != null && temp != null)
        {
            inAlphaTween.onFinished.Add(temp);
        }
        if (inScaleTween != null && temp != null)
        {
            inScaleTween.onFinished.Add(temp);
        }

        if (outTween != null && temp != null)
        {
            outTween.onFinished.Add(temp);
        }
        if (outAlphaTween != null && temp != null)
        {
            outAlphaTween.onFinished.Add(temp);
        }
        if (outScaleTween != null && temp != null)
        {
            outScaleTween.onFinished.Add(temp);
        }
    }

    public void OutTween()
    {
        // Example: with CheckTweenStatus true, a second OutTween right after a first returns here
        // because OnTweenAct is still true; an InTween in between clears the flag and lets the
        // next one run.
        if (OnTweenAct && CheckTweenStatus)
            return;

        switch (type)
        {
            case TweenType.TransformTween:
                // Turning the in tween off stops it from writing the position in the same frames
                // as the out tween.
                inTween.enabled = false;
                outTween.ResetToBeginning();
                outTween.PlayForward();
                InTweenAct = false;
                OnTweenAct = true;
                break;

            case TweenType.AlphaTween:
                inAlphaTween.enabled = false;
                outAlphaTween.ResetToBeginning();
                outAlphaTween.PlayForward();
                InTweenAct = false;
                OnTweenAct = true;
                break;

            case TweenType.ScaleTween:
                inScaleTween.enabled = false;
                outScaleTween.ResetToBeginning();
                outScaleTween.PlayForward();
                InTweenAct = false;
                OnTweenAct = true;
                break;
        }

        // The collider is only switched off here; InTween and InTweenReverse switch it back on.
        if (MyCollider != null) if (ActDeacCollider) if (MyCollider.enabled) MyCollider.enabled = false;
    }

    public void OutTweenReverse()
    {
        if (OnTweenAct && CheckTweenStatus)
            return;

        switch (type)
        {
            case TweenType.TransformTween:
                inTween.enabled = false;
                // Starts the out tween from its end and plays it backward, yet still records the
                // out state, so the guard treats it like OutTween.
                outTween.ResetToLast();
                outTween.PlayReverse();
                InTweenAct = false;
                OnTweenAct = true;
                break;
            case TweenType.AlphaTween:
                inAlphaTween.enabled = false;
                outAlphaTween.ResetToLast();
                outAlphaTween.PlayReverse();
                InTweenAct = false;
                OnTweenAct = true;
                break;
            case TweenType.ScaleTween:
                inScaleTween.enabled = false;
                outScaleTween.ResetToLast();
                outScaleTween.PlayReverse();
                InTweenAct = false;
                OnTweenAct = true;
                break;
        }

        if (MyCollider != null) if (ActDeacCollider) if (MyCollider.enabled) MyCollider.enabled = false;
    }

    public void InTween()
    {
        if (InTweenAct && CheckTweenStatus)
            return;

        switch (type)
        {
            case TweenType.TransformTween:
                outTween.enabled = false;
                inTween.ResetToBeginning();
                inTween.PlayForward();
                InTweenAct = true;
                OnTweenAct = false;
                break;
            case TweenType.AlphaTween:
                outAlphaTween.enabled = false;
                inAlphaTween.ResetToBeginning();
                inAlphaTween.PlayForward();
                InTweenAct = true;
                OnTweenAct = false;
                break;
            case TweenType.ScaleTween:
                outScaleTween.enabled = false;
                inScaleTween.ResetToBeginning();
                inScaleTween.PlayForward();
                InTweenAct = true;
                OnTweenAct = false;
                break;
        }

        if (MyCollider != null) if (ActDeacCollider) if (!MyCollider.enabled) MyCollider.enabled = true;
    }

    public void InTweenReverse()
    {
        if (InTweenAct && CheckTweenStatus)
            return;

        switch (type)
        {
            case TweenType.TransformTween:
                outTween.enabled = false;
                // Starts the in tween from its end and plays it backward, while the flags still
                // record the in state.
                inTween.ResetToLast();
                inTween.PlayReverse();
                InTweenAct = true;
                OnTweenAct = false;
                break;
            case TweenType.AlphaTween:
                outAlphaTween.enabled = false;
                inAlphaTween.ResetToLast();
                inAlphaTween.PlayReverse();
                InTweenAct = true;
                OnTweenAct = false;
                break;
            case TweenType.ScaleTween:
                outScaleTween.enabled = false;
                inScaleTween.ResetToLast();
                inScaleTween.PlayReverse();
                InTweenAct = true;
                OnTweenAct = false;
                break;
        }

        if (MyCollider != null) if (ActDeacCollider) if (!MyCollider.enabled) MyCollider.enabled = true;
    }

    /// <summary>
    /// Clearing both flags means the next play in either direction runs after the object is
    /// re-enabled, even with CheckTweenStatus set.
    /// </summary>
    private void OnDisable()
    {
        InTweenAct = false;
        OnTweenAct = false;
    }
}
