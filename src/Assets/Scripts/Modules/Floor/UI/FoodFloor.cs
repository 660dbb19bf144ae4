namespace Assets.Scripts.Modules.Floor.UI
{
    /// <summary>
    /// Food floor.
    /// </summary>
    class FoodFloor
    {
    }
}
