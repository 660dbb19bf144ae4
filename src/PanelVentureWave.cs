/*
 * Drains a wave slider from full to empty over a set time. Init must run first to cache the label,
 * slider and thumb sprite. SetTotalCountTime stores the duration and start time and pauses the
 * countdown, and StartWave then lets LateUpdate drain the slider.
 */
using UnityEngine;

public class PanelVentureWave : MonoBehaviour {
    UILabel m_WaveText;
    UISlider m_WaveSlider;
    UISprite m_WaveTumb;
    float m_fTotalCountTime = 0.0f;
    float m_fStartTime = 0.0f;

    bool m_bStartWave = false;
    // Use this for initialization

    public void Init()
    {
        m_WaveText = transform.FindChild("Panel").FindChild("Label").GetComponent<UILabel>();
        m_WaveSlider = transform.FindChild("WaveSlider").GetComponent<UISlider>();
        m_WaveTumb = m_WaveSlider.transform.FindChild("Tumb").GetComponent<UISprite>();
    }
	void Start () {
	}
	
    public void SetWaveImage(bool  bBoss)
    {
        m_WaveTumb.spriteName = "Battle_Mon";       
    }

    public void SetTotalCountTime(float fTime)
    {
        m_bStartWave = false;
        m_fTotalCountTime = fTime;
        // The clock starts here rather than in StartWave, so any gap between the two calls already
        // counts as elapsed.
        m_fStartTime = Time.time;
    }

    public void StartWave()
    {
        m_bStartWave = true;
    }

    public void SetWaveText(string str)
    {
        m_WaveText.text = str;
    }

    void LateUpdate()
    {
        // Updating also pauses while CBaseTree.bLive is false, but elapsed time keeps counting
        // from the stored start.
        if (!gameObject.activeSelf)
            return;


        if (!CBaseTree.bLive)
            return;

               
        if (m_bStartWave)
        {
            float fTime = Time.time - m_fStartTime;

            // The slider shows the remaining fraction; for example, a total of 30s with 12s
            // elapsed gives 0.6. At zero or below it is clamped and the countdown stops.
            m_WaveSlider.sliderValue = (m_fTotalCountTime - fTime) / m_fTotalCountTime;
            if(m_WaveSlider.sliderValue <= 0)
            {
                m_WaveSlider.sliderValue = 0;
                m_bStartWave = false;
            }
        }
    }
}
