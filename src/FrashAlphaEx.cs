/*
 * Makes the attached TweenAlpha blink without end, alternating forward over m_OnDuration and
 * backward over m_OffDuration; unlike FrashAlpha it keeps whatever from and to values the
 * component already has.
 */
using UnityEngine;

public class FrashAlphaEx : MonoBehaviour {

    private TweenAlpha m_tweenAlpha = null;

    public float m_OnDuration = 0.5f;
    public float m_OffDuration = 1.4f;

	void Awake () {
        m_tweenAlpha = GetComponent<TweenAlpha>();
        // Callback names below are looked up on this GameObject.
        m_tweenAlpha.eventReceiver = gameObject;        
    }

    void Start(){
        PlayForward();
    }

    private void PlayForward() {
        m_tweenAlpha.duration = m_OnDuration;
        m_tweenAlpha.callWhenFinished = "PlayBackward";

        m_tweenAlpha.Play(true);
    }

    private void PlayBackward() {
        m_tweenAlpha.duration = m_OffDuration;
        m_tweenAlpha.callWhenFinished = "PlayForward";

        m_tweenAlpha.Play(false);
    }

    void Update () {
	
	}
}
