/// <summary>
/// Doubly linked node; Prev and Next are null at the chain's ends.
/// </summary>
public class ListItemBase
{
    public ListItemBase Prev;
    public ListItemBase Next;
    public ListItemBase()
    {
        this.Prev = this.Next = null;
    }
}
