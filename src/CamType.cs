/// <summary>
/// Where Util.TopFloorCamMove puts the scroll camera.
/// </summary>
public enum CamType
{
	INVASION,
}
