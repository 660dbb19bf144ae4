namespace Assets.Scripts.Modules.Floor.UI
{
    /// <summary>
    /// Tree floor.
    /// </summary>
    class TreeFloor
    {
    }
}
