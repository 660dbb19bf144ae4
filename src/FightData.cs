
/// <summary>
/// FightData and FightReportData declare no members; EndlessVentureFightReport derives from
/// FightReportData.
/// </summary>
public class FightData
{
}

public class FightReportData
{
}
