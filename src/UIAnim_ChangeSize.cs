/*
 * Resizes a RectTransform over time. Begin reads the starting sizeDelta only when the animation
 * actually starts, after any delay, and Apply moves it linearly toward the target size.
 */
using UnityEngine;

/// <summary>
/// Anime le sizeDelta d'un RectTransform jusqu'à la taille visée.
/// </summary>
public class UIAnim_ChangeSize : UIAnimation
{
    private Vector2 mFrom;
    private Vector2 mTo;

    public UIAnim_ChangeSize(float pDuration, RectTransform pTarget, Vector2 pTargetSize, InterpolationType pType = InterpolationType.Lerp, float pDelay = 0f)
        : base(pDuration, pTarget, pType, pDelay)
    {
        mTo = pTargetSize;
    }

    protected override void Begin()
    {
        mFrom = mTarget.sizeDelta;
    }

    protected override void Apply(float t)
    {
        mTarget.sizeDelta = Vector2.Lerp(mFrom, mTo, t);
    }
}
