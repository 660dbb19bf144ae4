/// <summary>
/// One row of resource-level data, with five upgrade costs indexed 0 to 4.
/// </summary>
public class ResourceUpgradeCost
{
	public ResourceUpgradeCost()
	{
	}

	public int resourceLevel;

	public int resourceOutput;

	public int ResourceKeep;

	public int[] UpgradeCost = new int[5];
}
