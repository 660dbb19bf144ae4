// 팝업 구현
using UnityEngine;
using System;

/// <summary>
/// 룩 아웃 팝업 표시를 관리 하는 클래스
/// </summary>
public class OverLookWindow : MonoBehaviour
{
	private const	float		fTimeLeft		= 60f;									// 0~60: 팝업 노출, 60: 게임종료

	private			DateTime	dAutoExit;			// 팝업이 출력 된 시간
	private			GameObject	m_Label			= null;
	private			bool		bExit			= false;
	
	/// <summary>
	/// 실행
	/// </summary>
	void Awake()
	{
		m_Label = transform.FindChild("Label_Message").gameObject;
	}
	
	/// <summary>
	/// 실행
	/// </summary>
	void Start()
	{

	}

	/// <summary>
	/// 초기화
	/// </summary>
	public void Init(GameObject overlookMng)
	{
		bExit = false;
		dAutoExit = DateTime.Now;
	}

	/// <summary>
	/// 처리
	/// </summary>
	void Update()
	{
		// After the quit is issued once, further frames do nothing.
		if (bExit) return;	// 한번만 처리 하도록
		
		TimeSpan ts = DateTime.Now - dAutoExit;

        // 시간 경과한 경우 체크
		if (ts.TotalSeconds > fTimeLeft)
		{
			bExit = true;

			// The quit fires only once more than 60 s have passed since Init.
			GameMng.CloseQuit();
	
			return;
		}

		// 카운트 다운 처리		
		int nLeftSec = (int)fTimeLeft - (int)ts.TotalSeconds;
		
		m_Label.GetComponent<UILabel>().text = StringMng.GetInstance().Get(1622, nLeftSec.ToString() );
	}	

	/// <summary>
	/// 소멸
	/// </summary>
	void OnDestroy()
	{

	}
}
