namespace Assets.Scripts.Modules.Floor.UI
{
    /// <summary>
    /// Gold floor.
    /// </summary>
    class GoldFloor
    {
    }
}
