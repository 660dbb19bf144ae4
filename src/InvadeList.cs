using UnityEngine;

/// <summary>
/// One row of the invade target list in PanelInvade: the row object made from the item template,
/// its selection mark, and the target as the server listed it (SC_DEFENDER). Level, RP and the
/// card counts stay text as they came; rp is parsed when the row is drawn.
/// </summary>
public class InvadeList
{
	public GameObject prefab;
	public GameObject selectedSprite;

	public int key;
	public string name;
	public string lv;
	public string rp;
	public bool robot;
	public int gold;
	public int food;
	public int nVIPLevel;

	// Hero cards the target holds, by grade.
	public string urCount;
	public string hsrCount;
	public string srCount;
	public string rCount;
	public string nCount;
}
