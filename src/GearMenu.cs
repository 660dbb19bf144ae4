/*
 * Empty component with only a constructor; it holds no state and has no behaviour.
 */
using UnityEngine;

public class GearMenu : MonoBehaviour {

	public GearMenu()
	{
	}
}
