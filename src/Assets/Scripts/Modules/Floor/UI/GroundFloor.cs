namespace Assets.Scripts.Modules.Floor.UI
{
    /// <summary>
    /// Ground floor.
    /// </summary>
    class GroundFloor
    {
    }
}
