using System.Collections;
using UnityEngine;

/// <summary>
/// Animation d'un élément d'interface, lancée en coroutine par l'appelant ; elle finit sur la valeur visée.
/// </summary>
public abstract class UIAnimation
{
    protected float mDuration;
    protected RectTransform mTarget;
    protected float mDelay;

    protected UIAnimation(float pDuration, RectTransform pTarget, InterpolationType pType, float pDelay)
    {
        mDuration = pDuration;
        mTarget = pTarget;
        mDelay = pDelay;
    }

    /// <summary>
    /// Applique l'état de l'animation à l'avancement t (de 0 à 1).
    /// </summary>
    protected abstract void Apply(float t);

    protected abstract void Begin();

    public IEnumerator DoAnimation()
    {
        if (mDelay > 0)
        {
            yield return new WaitForSeconds(mDelay);
        }
        Begin();
        float lElapsed = 0f;
        while (lElapsed < mDuration)
        {
            Apply(lElapsed / mDuration);
            yield return null;
            lElapsed += Time.deltaTime;
        }
        Apply(1f);
    }
}
