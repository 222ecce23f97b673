/// <summary>
/// Clés du style "ProfilElevation" : couleurs de la courbe et images des boutons de simulation.
/// </summary>
public class ProfilElevationStyle : InfosEnum
{
    /// <summary>
    /// Style.GetColor reads colour keys like this one. It takes "#RRGGBB" or "#RRGGBBAA", and gives
    /// white when the style lacks the key or the text has another length.
    /// </summary>
    public static ProfilElevationStyle mainColor = new ProfilElevationStyle("ProfilElevation_main_color", InfosType.Color, "Couleur de la courbe");
    public static ProfilElevationStyle bottomColorA = new ProfilElevationStyle("ProfilElevation_bottom_colorA", InfosType.Color, "Couleur sous la courbe, en haut");
    public static ProfilElevationStyle bottomColorB = new ProfilElevationStyle("ProfilElevation_bottom_colorB", InfosType.Color, "Couleur sous la courbe, en bas");
    public static ProfilElevationStyle topColor = new ProfilElevationStyle("ProfilElevation_top_color", InfosType.Color, "Couleur au-dessus de la courbe");
    public static ProfilElevationStyle bgColor = new ProfilElevationStyle("ProfilElevation_bg_color", InfosType.Color, "Couleur de fond");
    public static ProfilElevationStyle gridColor = new ProfilElevationStyle("ProfilElevation_grid_color", InfosType.Color, "Couleur de la grille");
    public static ProfilElevationStyle textColor = new ProfilElevationStyle("ProfilElevation_text_color", InfosType.Color, "Couleur des graduations");
    /// <summary>
    /// Image keys hold a PNG path relative to StreamingAssets. Style.GetSprite gives null when that
    /// value is empty or the file is missing, and caches the result per path, missing files
    /// included.
    /// </summary>
    public static ProfilElevationStyle speed = new ProfilElevationStyle("ProfilElevation_speed", InfosType.Image, "Image du bouton de vitesse");
    public static ProfilElevationStyle pause = new ProfilElevationStyle("ProfilElevation_pause", InfosType.Image, "Image du bouton pause");
    public static ProfilElevationStyle demarrer = new ProfilElevationStyle("ProfilElevation_start", InfosType.Image, "Image des boutons démarrer et reprendre");
    public static ProfilElevationStyle stop = new ProfilElevationStyle("ProfilElevation_stop", InfosType.Image, "Image du bouton arrêter");

    /// <summary>
    /// These three overrides place the keys under the Style enumeration, the ProfilElevation
    /// reference class and the Module menu. TrackStyle keeps Style but answers Track and
    /// MenuType.Other.
    /// </summary>
    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Style;
    }

    public override string GetRefClassName()
    {
        return "ProfilElevation";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.Module;
    }

    /// <summary>
    /// Each static field above calls this once while the class is initialised, so all eleven keys
    /// exist before any member of the class is first used.
    /// </summary>
    public ProfilElevationStyle(string name, InfosType type, string desc) : base(name, type, desc) { }
}
