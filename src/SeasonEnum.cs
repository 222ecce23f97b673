/// <summary>
/// Values for Season.selectedSeason, which starts at SUMMER.
/// </summary>
public enum SeasonEnum
{
    SUMMER,
    WINTER
}
