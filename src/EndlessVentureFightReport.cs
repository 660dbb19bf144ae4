
/// <summary>
/// Empty subclass of FightReportData that adds no members or behavior.
/// </summary>
public class EndlessVentureFightReport : FightReportData
{

}
