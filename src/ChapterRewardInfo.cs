/// <summary>
/// One chapter star reward as the server describes it: chapter, step, the stars it needs and its
/// gift box. m_rewardFlag is the claim result code, 0 for success.
/// </summary>
public class ChapterRewardInfo
{
	public int m_chapterId;
	public int m_step;
	public int m_requireStars;
	public int m_giftId;
	public int m_rewardFlag;

	public ChapterRewardInfo(int chapterId, int step, int requireStars, int giftId)
	{
		m_chapterId = chapterId;
		m_step = step;
		m_requireStars = requireStars;
		m_giftId = giftId;
	}
}
