// 안쪽 화면 체크 시간 관리
using UnityEngine;
using System;

public class OverLookMng : MonoBehaviour
{
	private const	float			fOverLookShowTime	= 7200f;	// 2시간

	private static	OverLookMng		instance			= null;
	/// <summary>
	/// Set to the current time by both Reset and ReStart; only ReStart turns bStartCounter on.
	/// </summary>
	private 		DateTime		dStart;
	private			bool			bStartCounter		= false;

	public static OverLookMng GetInstance()
	{
		if(!instance)
		{
			instance = FindObjectOfType(typeof(OverLookMng)) as OverLookMng;
			if (!instance)
			{
				Debug.LogError ("OverLookMng:There needs to be one active OverLookMng script on a GameObject in your scene.");
				return null;
			}
		}
		
		return instance;
	}	
	
	
	void Awake()
	{		
		// Assigning here lets GetInstance return this object without a FindObjectOfType search.
		instance = this;
	}
	
	void Start()
	{
        Reset();	
	}

	private void OnContinue()
	{
		//팝업창 초기화
		Reset();
		
		if( UIMng.SELF.PanelOverLookObject != null )
		{
			UIMng.SELF.PanelOverLookObject.SetActive(false);
		}
	}
	
	public void ReStart()
	{
		bStartCounter = true;
		dStart = DateTime.Now;
	}

	/// <summary>
	/// Stops the counter and hides the overlook panel when UIMng has one; Start and OnContinue both
	/// rely on this.
	/// </summary>
	public void Reset()
	{
		bStartCounter = false;
		dStart = DateTime.Now;
		
		if( UIMng.SELF.PanelOverLookObject != null )
		{
			UIMng.SELF.PanelOverLookObject.SetActive(false);
		}
	}
}
