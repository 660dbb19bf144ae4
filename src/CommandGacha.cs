/*
 * Collects the positions of the child card-back objects, scaled by the parent's scale and pushed
 * to z -1, into an 11-slot array for the hero gacha panel. The single-draw variant fills only slot
 * 0 from the sixth card. Both flip methods ask the panel for a new slot.
 */
using UnityEngine;

public class CommandGacha : MonoBehaviour {

	UnityEngine.Vector3[] SlotPos11 = new UnityEngine.Vector3[11];

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
	void OnSetPos1()
	{
		// Only slot 0 is written, and the other ten slots keep their earlier values.
		SlotPos11[0] = transform.FindChild("CardBack06").localPosition;
		Vector3 v3LocalScale = transform.parent.localScale;
		SlotPos11[0].x *= v3LocalScale.x;
		SlotPos11[0].y *= v3LocalScale.y;
		SlotPos11[0].z = -1f;
		UIMng.SELF.PanelHeroGachaUI.SetPos(SlotPos11);
	}
	void OnSetPos11()
	{
		Vector3 v3LocalScale = transform.parent.localScale;
		for(int i = 0;i < 11;i++ )
		{
			// The two-digit format turns i = 0 into "01", giving the names CardBack01 to
			// CardBack11.
			string slotNumber = string.Format("{0:D2}", (i+1));
			SlotPos11[i] = transform.FindChild("CardBack"+slotNumber).localPosition;
			SlotPos11[i].x *= v3LocalScale.x;
			SlotPos11[i].y *= v3LocalScale.y;
			SlotPos11[i].z = -1f;
		}
		UIMng.SELF.PanelHeroGachaUI.SetPos(SlotPos11);
	}
	void StartFlip1()
	{
		UIMng.SELF.PanelHeroGachaUI.SetNewSlot();
	}
	void StartFlip11()
	{
		UIMng.SELF.PanelHeroGachaUI.SetNewSlot();
	}
}
