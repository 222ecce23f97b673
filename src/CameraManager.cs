using System.Collections;
using UnityEngine;

/// <summary>
/// Caméra 3D : la zone de l'écran où elle s'affiche, ses déplacements et ses modes (suivi d'une cible,
/// rotation autour d'une cible).
/// </summary>
public class CameraManager : MonoBehaviour
{
    // Durée d'un déplacement, en secondes
    private const float cMoveDuration = 1f;
    // Vitesse de rotation autour d'une cible, en degrés par seconde
    private const float cRotateSpeed = 10f;

    public float minAltitudeAboveTerrain = 100f;
    public float maxAltitude = 3000f;

    /// <summary>
    /// En mode suivi : la caméra rejoint follow_Position et regarde follow_LookPosition, amortie par smoothFactor.
    /// </summary>
    public Vector3 follow_Position;
    public Vector3 follow_LookPosition;
    public float smoothFactor = 1f;

    /// <summary>
    /// Faux pendant l'alignement sur le début d'une trace.
    /// </summary>
    public bool alignmentCompleted = true;

    private Transform mTarget;
    private int mFollowSpeed = 1;
    private IEnumerator mMove;

    public CamMode Mode { get; private set; }

    /// <summary>
    /// Zone actuelle de la vue, en fractions de l'écran.
    /// </summary>
    public Rect RectView { get; set; }
    /// <summary>
    /// Zone de référence, à laquelle la vue revient.
    /// </summary>
    public Rect BaseRect { get; private set; }

    public void SetRectView(Rect pRect, Rect pBaseRect)
    {
        RectView = pRect;
        BaseRect = pBaseRect;
    }

    public Vector3 GetPos()
    {
        return transform.position;
    }

    public Quaternion GetRot()
    {
        return transform.rotation;
    }

    /// <summary>
    /// Va à la position en gardant l'orientation ; le mode revient à pEndMode une fois arrivé.
    /// </summary>
    public void GoTo(Vector3 pPosition, bool pSmooth = true, CamMode pEndMode = CamMode.Basic)
    {
        GoTo(pPosition, transform.rotation, pSmooth, pEndMode);
    }

    public void GoTo(Vector3 pPosition, Quaternion pRotation, bool pSmooth, CamMode pEndMode)
    {
        if (mMove != null)
        {
            StopCoroutine(mMove);
        }
        mMove = Moving(pPosition, pRotation, pSmooth ? cMoveDuration : 0f, pEndMode);
        StartCoroutine(mMove);
    }

    private IEnumerator Moving(Vector3 pPosition, Quaternion pRotation, float pDuration, CamMode pEndMode)
    {
        Mode = CamMode.Moving;
        Vector3 lFromPos = transform.position;
        Quaternion lFromRot = transform.rotation;
        for (float lTime = 0; lTime < pDuration; lTime += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(lFromPos, pPosition, lTime / pDuration);
            transform.rotation = Quaternion.Lerp(lFromRot, pRotation, lTime / pDuration);
            yield return null;
        }
        transform.position = pPosition;
        transform.rotation = pRotation;
        Mode = pEndMode;
        mMove = null;
    }

    /// <summary>
    /// Position d'où la caméra voit le point sous une vue plongeante à 45°, à l'altitude donnée au-dessus de lui.
    /// </summary>
    public Vector3 CenteringCoordsOn(Vector3 pWorldCoords, float pAltitude)
    {
        return pWorldCoords + new Vector3(0, pAltitude, -pAltitude);
    }

    public void SetCamMode(CamMode pMode, Transform pTarget)
    {
        Mode = pMode;
        mTarget = pTarget;
    }

    /// <summary>
    /// Place la caméra à la position de suivi (derrière la cible), tournée vers le point de suivi ; alignmentCompleted
    /// redevient vrai à l'arrivée.
    /// </summary>
    public void AlignWithTrackBegining(Transform pTarget, bool pSmooth)
    {
        alignmentCompleted = false;
        mTarget = pTarget;
        StartCoroutine(Aligning(pSmooth));
    }

    private IEnumerator Aligning(bool pSmooth)
    {
        GoTo(follow_Position, Quaternion.LookRotation(follow_LookPosition - follow_Position, Vector3.up), pSmooth, CamMode.Basic);
        while (mMove != null)
        {
            yield return null;
        }
        alignmentCompleted = true;
    }

    /// <summary>
    /// Facteur de vitesse du suivi (celui de la simulation).
    /// </summary>
    public void SetFollowSpeed(int pFactor)
    {
        mFollowSpeed = Mathf.Max(1, pFactor);
    }

    private void Update()
    {
        if (Mode == CamMode.FollowTarget)
        {
            float lStep = Mathf.Min(1f, smoothFactor * mFollowSpeed * Time.deltaTime);
            transform.position = Vector3.Lerp(transform.position, follow_Position, lStep);
            transform.LookAt(follow_LookPosition);
        }
        else if (Mode == CamMode.RotateAround && mTarget != null)
        {
            Vector3 lOffset = Quaternion.Euler(new Vector3(0, cRotateSpeed * Time.deltaTime, 0)) * (transform.position - mTarget.position);
            transform.position = mTarget.position + lOffset;
            transform.LookAt(mTarget);
        }
    }
}
