/*
 * Drags a gear sideways. OnMove starts the drag, LateUpdate turns the mouse position into world
 * space and passes only its x to the IGear under the controlled object whenever it changes, and
 * OnMoveRelease ends the drag and confirms through ObjectArrangeControl.
 */
using UnityEngine;

public class GearMoveControl : MonoBehaviour {
	
	// PVE에서 기어 이동
	GameObject	m_controlObject			= null;
	bool		m_bMove					= false;
	
	Vector3		startPos				= Vector3.zero;
	Vector3		endPos					= Vector3.zero;

	void Start () {
	}
	
	public void SetControlObject( GameObject controlObject)
	{
		m_controlObject		= controlObject;
	}
	
	void OnMove()
	{
		// With no scroll camera, no drag starts.
		if(SceneMng.ScrollCamera == null) return;
		
		m_bMove = true;
		startPos = SceneMng.ScrollCamera.ScreenToWorldPoint( transform.position );
	}
	
	void OnMoveRelease()
	{
		m_bMove = false;
		ObjectArrangeControl.GetInstance().OnOK();
	}

	void LateUpdate () {
		if(SceneMng.ScrollCamera == null)
			return;
		
		if(m_bMove)
		{
			endPos = SceneMng.ScrollCamera.ScreenToWorldPoint( Input.mousePosition );
			
			if(	startPos != endPos )
			{
				startPos = endPos;

				if(m_controlObject == null) return;

				m_controlObject.GetComponentInChildren<IGear>().SetPosition(endPos.x);
			}
		}
	}
}
