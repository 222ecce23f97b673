/// <summary>
/// Saison affichée ; réglée par la configuration ("season"), été par défaut.
/// </summary>
public static class Season
{
    public static SeasonEnum selectedSeason = SeasonEnum.SUMMER;
}
