/*
 * Holds an array of UILabels set in the inspector; Start does nothing.
 */
using UnityEngine;

public class ScoreNumber : MonoBehaviour {

    public UILabel[] m_Label;

	void Start () {
	}
	
}
