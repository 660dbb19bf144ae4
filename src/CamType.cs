/// <summary>
/// Camera placements for Util.TopFloorCamMove.
/// </summary>
public enum CamType
{
	INVASION = 0,
}
