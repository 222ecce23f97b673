/// <summary>
/// Taille d'une tuile de menu dans la grille (voir GridUtils.ButtonSizeToTuple).
/// </summary>
public enum ButtonSize
{
    small,
    longSmall,
    medium,
    longMedium,
    big
}
