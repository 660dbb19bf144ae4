/// <summary>
/// Builds a tutorial step request with STEP and three numbers. Constructing it records step STEP -
/// 1 as finished, so STEP 5 marks step 4.
/// </summary>
[System.Serializable]
public class CS_TUTORIAL : PacketWorker
{
	public CS_TUTORIAL (int STEP, int n1, int n2, int n3)
	{
		_ht.Add("NAME", @"CS_TUTORIAL");
		_ht.Add("STEP", STEP.ToString());
		_ht.Add("N1", n1.ToString());
		_ht.Add("N2", n2.ToString());
        _ht.Add("N3", n3.ToString());

        NewTutorialMng.GetInstance().AddTutoFinished(STEP - 1);
	}
}
