/// <summary>
/// Screen axis along which Util.IsInCameraViewPort tests a position.
/// </summary>
public enum Axis
{
	Y,
}
