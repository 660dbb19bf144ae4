/// <summary>
/// Claim state of a chapter's three star rewards; 1 means claimed.
/// </summary>
public class ChapterStatus
{
	public int iChapter;
	public int iReward0Status;
	public int iReward1Status;
	public int iReward2Status;

	/// <summary>
	/// The state of reward step 0, 1 or 2; any other step reads as 0.
	/// </summary>
	public int getStepStatus(int step)
	{
		switch (step)
		{
			case 0: return iReward0Status;
			case 1: return iReward1Status;
			case 2: return iReward2Status;
		}
		return 0;
	}
}
