/*
 * Makes the cursor bob diagonally. On Awake it adds a TweenPosition that eases, in ping-pong
 * style, between a point 10 units right and 10 down and the starting local position, taking 0.5 s
 * each way. It resets and replays the tween each time the tween reports it has finished.
 */
using UnityEngine;

public class TouchCursor : MonoBehaviour {

    private Vector3 m_Position;

    void Awake()
    {
        TweenStart();
    }

	// Use this for initialization
	void Start () {

	}

    void TweenStart()
    {
        m_Position = transform.localPosition;
        TweenPosition pos = (TweenPosition)gameObject.AddComponent("TweenPosition");
     
        pos.method = UITweener.Method.EaseInOut;
        pos.style = UITweener.Style.PingPong;
        pos.steeperCurves = true;
        pos.duration = 0.5f;
        pos.to = m_Position;
        pos.from.x = m_Position.x + 10.0f;
        pos.from.y = m_Position.y - 10.0f;
        pos.onFinished = OnFinishPosition;
    }

    void OnFinishPosition(UITweener tween)
    {
        tween.Reset();
        tween.Play(true);

    }

}
