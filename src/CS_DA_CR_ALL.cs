/// <summary>
/// Finishes all of today's daily-active tasks at once for crystals; answered by SC_DAILY_ACTIVE.
/// </summary>
[System.Serializable]
public class CS_DA_CR_ALL : PacketWorker
{
    public CS_DA_CR_ALL()
    {
        _ht.Add("NAME", "CS_DA_CR_ALL");
    }
}
