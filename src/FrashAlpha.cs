/*
 * Makes the attached TweenAlpha blink without end: it fades from 1.0 to 0.1 over m_OnDuration,
 * then back over m_OffDuration, each finish callback starting the other direction.
 */
using UnityEngine;

public class FrashAlpha : MonoBehaviour {

    private TweenAlpha m_tweenAlpha = null;

    public float m_OnDuration = 0.5f;
    public float m_OffDuration = 1.4f;

	void Awake () {
        m_tweenAlpha = GetComponent<TweenAlpha>();
        // The finish callback names set below are resolved on this GameObject, which is why it is
        // the event receiver.
        m_tweenAlpha.eventReceiver = gameObject;
        m_tweenAlpha.from = 1.0f;
        m_tweenAlpha.to = 0.1f;
    }

    void Start(){
        PlayForward();
    }


    private void PlayForward() {
        m_tweenAlpha.duration = m_OnDuration;
        // Chaining the two methods through callWhenFinished keeps the loop going.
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
