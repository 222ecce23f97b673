/// <summary>
/// Mode de la caméra : au repos, en déplacement, qui suit une cible ou qui tourne autour.
/// </summary>
public enum CamMode
{
    Basic,
    Moving,
    FollowTarget,
    RotateAround
}
