/*
 * Plays background music and sound effects through AudioSources added to its own GameObject, one
 * per clip, keyed by the file name without extension. GetInstance creates that object on first
 * use, and Awake keeps it across scene loads and fills both dictionaries. Editor and mobile builds
 * fill them at once from Resources; Windows players fill them over several frames with coroutines
 * reading .ogg files. PlayMusic and StopMusic only arm a fade, and Update carries it out, lowering
 * the current track until silent and then starting the queued track. Lookups by an unknown name do
 * nothing, so calls made before coroutine loading finishes are silently skipped.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundMng : MonoBehaviour
{
	static SoundMng instance;
	
	/// <summary>
	/// Effect and voice sources keyed by clip name.
	/// </summary>
	Dictionary<string, AudioSource> m_AudioSources;
	Dictionary<string, AudioSource> m_AudioMusicSources;
	
	/// <summary>
	/// The playing track, plus the track queued to start when the fade ends; the queued one is
	/// non-null only while a switch is pending.
	/// </summary>
	AudioSource m_currentMusicAudioSource;
	AudioSource m_nextMusicAudioSource;
	
	/// <summary>
	/// Set to start a fade-out that Update performs each frame.
	/// </summary>
	bool bFadeMusic = false;
	/// <summary>
	/// Last of "basic" or "title" chosen, used so repeated "basic" requests alternate.
	/// </summary>
	string m_OldBackgroundMusicName = "";
	
	
	/// <summary>
	/// Awake runs during AddComponent, so on the synchronous loading platforms the clips are ready
	/// before this returns.
	/// </summary>
	public static SoundMng GetInstance()
	{
		if(!instance)
		{
			GameObject go = new GameObject(); 
			go.name = "SoundMng"; 
			instance = go.AddComponent("SoundMng") as SoundMng;
		}
		
		return instance;
	}
	
    /// <summary>
    /// Waits for each file in turn. Add throws if two files share a name, and the three loop
    /// settings after the loop throw KeyNotFoundException unless basic, pve2 and title all loaded.
    /// </summary>
    IEnumerator LoadMusic2()
    {
		m_AudioMusicSources = new Dictionary<string, AudioSource>();
		
		List<string> strMusic = new List<string>();
		strMusic.Add("basic.ogg");
		strMusic.Add("pve2.ogg");
		strMusic.Add("title.ogg");
				
		for(int i=0; i<strMusic.Count; ++i)
        {
            string songPath = "file://" + Application.dataPath + "/Resources/Music/" + strMusic[i];
            WWW www = new WWW(songPath);
		
			yield return www;
		
			if (www.isDone) 
			{
				AudioSource audioSource = new AudioSource();
				audioSource = gameObject.AddComponent("AudioSource") as AudioSource;
				audioSource.volume = SystemOption.fMusicVolume;
				audioSource.Stop();
				
				audioSource.clip = www.GetAudioClip(false);
				audioSource.loop = false;
				audioSource.playOnAwake = false;
				
				int nLength = strMusic[i].Length;
				// Drops the last four characters, turning "pve2.ogg" into "pve2"; this assumes a
				// four-character extension.
				string strName = strMusic[i].Remove(nLength - 4 , 4);//확장자 .ogg 제거
				
				m_AudioMusicSources.Add(strName, audioSource);
			}
        }
		
		m_AudioMusicSources["basic"].loop = true;
		m_AudioMusicSources["pve2"].loop = true;
		m_AudioMusicSources["title"].loop = true;
    }
	
	
	/// <summary>
	/// Uses indexer assignment, so a file name listed twice replaces the earlier source instead of
	/// throwing.
	/// </summary>
	IEnumerator LoadSound2()
    {
		m_AudioSources = new Dictionary<string, AudioSource>();
		
		List<string> strMusic = new List<string>();
		strMusic.Add("button_ok.ogg");			//-- 공통
		strMusic.Add("cannon_shoot.ogg");		//-- 캐논
		strMusic.Add("cythe_hit.ogg");			//-- 사이드 힛
		strMusic.Add("eob_attack.ogg");			//-- 진공관
		strMusic.Add("explosion.ogg");			//-- 폭발
		strMusic.Add("gear_levelup.ogg");
		strMusic.Add("gear_repair.ogg");
		strMusic.Add("hero_getnmove.ogg");
		strMusic.Add("hero_skill.ogg");
		strMusic.Add("hero_summon.ogg");
		strMusic.Add("mission_fail.ogg");		//-- 미션실패
		strMusic.Add("mission_start.ogg");		//-- 미션시작
		strMusic.Add("mission_success.ogg");	//-- 미션성공
		strMusic.Add("monster_hit.ogg");		//-- 몬스터 히트
		strMusic.Add("purchase.ogg");			//-- 상점 결제
		strMusic.Add("set_ok.ogg");				//-- 기어 젠
		strMusic.Add("floor_done.ogg");
		strMusic.Add("sys_message.ogg");
		strMusic.Add("wanderer_hit.ogg");		//-- 워커 힛
		strMusic.Add("xbow_shoot.ogg");			//-- 크로스보우
		strMusic.Add("sealstone_attack.ogg"); 	//-- 원더러 공격
		strMusic.Add("jellytrap_attack.ogg");	//-- 젤리트랩 공격
		strMusic.Add("basetree_destroy.ogg");	//-- 마나트리 파괴
		strMusic.Add("pickup.ogg");				//-- 코인 획득
		strMusic.Add("player_levelup.ogg");		//-- 플레이어 레벨 업
		strMusic.Add("logo.ogg");				//-- 타이틀 로고
		strMusic.Add("skill_hit.ogg");			//-- 히어로 스킬 폭발
		strMusic.Add("dragon_fire.ogg");		//-- 드레곤 스킬
		strMusic.Add("inspiration.ogg");		//-- 마나 깨우기
		strMusic.Add("invasion_alarm.ogg");
		strMusic.Add("last_wave.ogg");
		strMusic.Add("skill_hit.ogg");
		strMusic.Add("princess_gift.ogg");		//-- 공주님 선물
		strMusic.Add("thunder_hit.ogg");		//-- 오딘 스킬
		strMusic.Add("vo_dragon_skill.ogg");	//-- 드레곤 스킬 보이스
		strMusic.Add("vo_female_nml_01.ogg");	//-- 여자 기어 1 보이스
		strMusic.Add("vo_female_nml_02.ogg");	//-- 여자 기어 2 보이스
		strMusic.Add("vo_female_skill.ogg");	//-- 종족 특성 보이스(여)
		strMusic.Add("vo_male_nml_01.ogg");		//-- 남자 기어 1 보이스
		strMusic.Add("vo_male_nml_02.ogg");		//-- 남자 기어 2 보이스
		strMusic.Add("vo_male_skill.ogg");		//-- 종족 특성 보이스(남)
		strMusic.Add("vo_robot_skill.ogg");		//-- 로봇 스킬 보이스
		
		
		for(int i=0; i<strMusic.Count; ++i)
        {
            string songPath = "file://" + Application.dataPath + "/Resources/Sounds/" + strMusic[i];
            WWW www = new WWW(songPath);
		
			yield return www;
		
			if (www.isDone) 
			{
				AudioSource audioSource = new AudioSource();
				audioSource = gameObject.AddComponent("AudioSource") as AudioSource;
				audioSource.volume = SystemOption.fSoundVolume;
				audioSource.Stop();
				
				audioSource.clip = www.audioClip;
				audioSource.loop = false;
				audioSource.playOnAwake = false;
				
				int nLength = strMusic[i].Length;
				string strName = strMusic[i].Remove(nLength - 4 , 4);//확장자 .ogg 제거
				
				m_AudioSources[strName] = audioSource;
			}
        }
    }
	
	/// <summary>
	/// Loads every clip under Resources/Music, keyed by clip name. Duplicate names throw in Add,
	/// and basic, pve2 and title must be present or the loop settings throw.
	/// </summary>
	void LoadMusic()
    {
		m_AudioMusicSources = new Dictionary<string, AudioSource>();
			
			UnityEngine.Object[] objs = Resources.LoadAll("Music", typeof(AudioClip));
		 
		  for(var i=0; i < objs.Length; i++)
		  {
				AudioSource audioSource = new AudioSource();
				audioSource = gameObject.AddComponent("AudioSource") as AudioSource;
				audioSource.volume = SystemOption.fMusicVolume;
				audioSource.Stop();
				
				audioSource.clip = (AudioClip)objs[i];
				audioSource.loop = false;
				audioSource.playOnAwake = false;				
				
				m_AudioMusicSources.Add(audioSource.clip.name, audioSource);
		  }
		  
		  m_AudioMusicSources["basic"].loop = true;
		  m_AudioMusicSources["pve2"].loop = true;
		  m_AudioMusicSources["title"].loop = true;
    }
	
	/// <summary>
	/// Loads every clip under Resources/Sounds, one looping-off source each, at the stored effect
	/// volume.
	/// </summary>
	void LoadSound()
    {
		m_AudioSources = new Dictionary<string, AudioSource>();
		
			UnityEngine.Object[] objs = Resources.LoadAll("Sounds", typeof(AudioClip));
		 
			for(var i=0; i < objs.Length; i++)
			{
				AudioSource audioSource = new AudioSource();
				audioSource = gameObject.AddComponent("AudioSource") as AudioSource;
				audioSource.volume = SystemOption.fSoundVolume;
				audioSource.Stop();
			
				audioSource.clip = (AudioClip)objs[i];
				audioSource.loop = false;
				audioSource.playOnAwake = false;
				
				m_AudioSources.Add(audioSource.clip.name, audioSource);
			}
    }
	
	/// <summary>
	/// Picks the loader by platform; any platform not listed loads nothing and leaves both
	/// dictionaries null.
	/// </summary>
	private void Reset()
	{
		if(Application.platform == RuntimePlatform.WindowsEditor ||
		   Application.platform == RuntimePlatform.Android ||   
		   Application.platform == RuntimePlatform.IPhonePlayer ||
		   Application.platform == RuntimePlatform.OSXEditor)
        {
			LoadMusic();
			LoadSound();
		}
		else if(Application.platform == RuntimePlatform.WindowsPlayer)
		{
			StartCoroutine(LoadMusic2());
			StartCoroutine(LoadSound2());			
		}
	}
	
	void Awake()
	{
		// Keeps the object and its sources alive through scene changes.
		DontDestroyOnLoad(this);
		
		Reset();
	}
	
	/// <summary>
	/// "pve" plays "pve2". A "basic" request alternates with the last background track: the first
	/// call plays basic, the next plays title, and the next plays basic again. If music is already
	/// playing, the new track is queued behind a fade; otherwise it starts at once.
	/// </summary>
	public void PlayMusic(string strName)
	{
		string strChangeName = strName;
		
		if(strChangeName.CompareTo("pve") == 0)
		{
			strChangeName = "pve2";
		}
		else if(strChangeName.CompareTo("basic") == 0)
		{
			if(m_OldBackgroundMusicName.CompareTo("basic") == 0)
			{
				strChangeName = "title";
			}
			else if(m_OldBackgroundMusicName.CompareTo("title") == 0)
			{
				strChangeName = "basic";
			}
		}
		
		if(strChangeName.CompareTo("basic") == 0 || 
			strChangeName.CompareTo("title") == 0 )
		{
			m_OldBackgroundMusicName = strChangeName;
		}
		
		AudioSource audioSource;
		if(m_AudioMusicSources.TryGetValue(strChangeName, out audioSource))
		{	
			// 값 갱신
			if (PlayerPrefs.HasKey("TOO_MusicVolume"))
			{
				SystemOption.fMusicVolume = PlayerPrefs.GetFloat("TOO_MusicVolume");
			}
			
			if(m_currentMusicAudioSource)
			{
				m_nextMusicAudioSource = audioSource;
				m_nextMusicAudioSource.volume = SystemOption.fMusicVolume;
				bFadeMusic = true;
			}
			else
			{
				m_currentMusicAudioSource = audioSource;
				m_currentMusicAudioSource.volume = SystemOption.fMusicVolume;
				m_currentMusicAudioSource.Play();
			}
		}
	}
	
	/// <summary>
	/// Fades out the current track; if a track is still queued from PlayMusic, it starts once the
	/// fade ends.
	/// </summary>
	public void StopMusic()
	{
		if(m_currentMusicAudioSource)
			bFadeMusic = true;
	}
	
	/// <summary>
	/// The name is only checked for existence; the fade applies to whatever track is current.
	/// </summary>
	public void StopMusic(string strName)
	{
		AudioSource audioSource;
		if(m_AudioMusicSources.TryGetValue(strName, out audioSource))
		{
			bFadeMusic = true;
		}
	}
	
	public void PlayVoice(string strName)
	{
		foreach(KeyValuePair<string, AudioSource> pair in m_AudioSources)
		{
			if(pair.Value.name.IndexOf("vo_") != 0)
			{
				pair.Value.Stop();
			}	
		}
		
		// Plays the voice once at the stored effect volume.
		AudioSource audioSource;
		if(m_AudioSources.TryGetValue(strName, out audioSource))
		{	
			audioSource.volume = SystemOption.fSoundVolume;
			audioSource.loop = false;
			audioSource.Play();
		}
	}
	
	/// <summary>
	/// Play restarts a source that is already playing, so a rapid repeat cuts off the previous
	/// play.
	/// </summary>
	public void PlaySound(string strName)
	{	
		AudioSource audioSource;
		if(m_AudioSources.TryGetValue(strName, out audioSource))
		{	
			audioSource.volume = SystemOption.fSoundVolume;
			audioSource.loop = false;
			audioSource.Play();
		}
	}
	
	/// <summary>
	/// The given volume stays on that source until another call sets it.
	/// </summary>
	public void PlaySound(string strName, float fVolume)
	{	
		AudioSource audioSource;
		if(m_AudioSources.TryGetValue(strName, out audioSource))
		{	
			audioSource.volume = fVolume;
			audioSource.loop = false;
			audioSource.Play();
		}
	}
	
	/// <summary>
	/// Keeps looping until StopSound clears the loop flag.
	/// </summary>
	public void PlaySoundLoop(string strName)
	{
		AudioSource audioSource;
		if(m_AudioSources.TryGetValue(strName, out audioSource))
		{	
			audioSource.volume = SystemOption.fSoundVolume;
			audioSource.loop = true;
			audioSource.Play();
		}
	}
	
	public void StopSound(string strName)
	{
		AudioSource audioSource;
		if(m_AudioSources.TryGetValue(strName, out audioSource))
		{	
			audioSource.loop = false;
			audioSource.Stop();
		}
	}
	
	/// <summary>
	/// Unlike the overload with a point, it plays without the camera check and leaves the loop flag
	/// as it is.
	/// </summary>
	public void AllwaysPlaySound(string strName, Vector3 point)
	{		
		AudioSource audioSource;
		if(m_AudioSources.TryGetValue(strName, out audioSource))
		{	
			audioSource.volume = SystemOption.fSoundVolume;
			audioSource.transform.position = point;
			audioSource.Play();
		}
	}
	
	/// <summary>
	/// Silently skips points outside the camera viewport, as judged by the Util check on the Y
	/// axis.
	/// </summary>
	public void PlaySound(string strName, Vector3 point)
	{		
		Axis axis = Axis.Y;
		if(!Util.GetInstance().IsInCameraViewPort(point, axis))
		{
			return;
		}

		AudioSource audioSource;
		if(m_AudioSources.TryGetValue(strName, out audioSource))
		{	
			audioSource.volume = SystemOption.fSoundVolume;
			audioSource.transform.position = point;
			audioSource.Play();
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Unity's null check turns true once the current source is destroyed, so the fade is
		// dropped instead of touching it.
		if(bFadeMusic && !m_currentMusicAudioSource)
		{
			bFadeMusic = false;
		}
		
		if(bFadeMusic)
		{
			// Fades at 1.5 volume units per second, so a track at 1.0 falls silent in about 0.67
			// s.
			m_currentMusicAudioSource.volume  -= Time.deltaTime*1.5f;
			
			if(m_currentMusicAudioSource.volume <= 0.0f)
			{
				bFadeMusic = false;
				
				//stop now music
				m_currentMusicAudioSource.Stop();
				
				// With nothing queued, music stays stopped and the current reference still points
				// at the stopped source.
				if(m_nextMusicAudioSource)
				{
					//start next music
					m_nextMusicAudioSource.Play();
					m_currentMusicAudioSource = m_nextMusicAudioSource;
					m_nextMusicAudioSource = null;
				}
			}
		}
	}
	
	void OnDestroy () 
    {
	}
	
	/// <summary>
	/// Clearing both references makes the next PlayMusic start immediately instead of waiting on a
	/// fade.
	/// </summary>
	public void ForceStop()
	{
		foreach(KeyValuePair<string, AudioSource> pair in m_AudioMusicSources)
		{
			AudioSource item = pair.Value;
			item.Stop();
		}
		
		foreach(KeyValuePair<string, AudioSource> pair in m_AudioSources)
		{
			AudioSource item = pair.Value;
			item.Stop();
		}
		
		m_currentMusicAudioSource = null;
		m_nextMusicAudioSource = null;
	}
	
	/// <summary>
	/// Sets every music source to this volume; during a fade the current track continues fading
	/// from this new value.
	/// </summary>
	public void SetMusicVolume(float fVolume)
	{	
		if(m_currentMusicAudioSource)
			m_currentMusicAudioSource.volume = fVolume;
		
		foreach(KeyValuePair<string, AudioSource> pair in m_AudioMusicSources)
		{
			AudioSource item = pair.Value;
			item.volume = fVolume;
		}
	}
	
	/// <summary>
	/// Only changes the existing sources; later plays reset the volume from
	/// SystemOption.fSoundVolume.
	/// </summary>
	public void SetSoundVolume(float fVolume)
	{
		foreach(KeyValuePair<string, AudioSource> pair in m_AudioSources)
		{
			AudioSource item = pair.Value;
			item.volume = fVolume;
		}
	}
};
