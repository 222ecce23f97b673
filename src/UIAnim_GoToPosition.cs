using UnityEngine;

/// <summary>
/// Anime la position ancrée (anchoredPosition3D) d'un RectTransform jusqu'à la position visée.
/// </summary>
public class UIAnim_GoToPosition : UIAnimation
{
    private Vector3 mFrom;
    private Vector3 mTo;

    public UIAnim_GoToPosition(float pDuration, RectTransform pTarget, Vector3 pTargetPos, InterpolationType pType = InterpolationType.Lerp, float pDelay = 0f)
        : base(pDuration, pTarget, pType, pDelay)
    {
        mTo = pTargetPos;
    }

    protected override void Begin()
    {
        mFrom = mTarget.anchoredPosition3D;
    }

    protected override void Apply(float t)
    {
        mTarget.anchoredPosition3D = Vector3.Lerp(mFrom, mTo, t);
    }
}
