namespace Assets.Scripts.Modules.Gift
{
    /// <summary>
    /// Gift processor.
    /// </summary>
    class GiftProcessor
    {
    }
}
