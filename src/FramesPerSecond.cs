/*
 * Clears the TextFPS label on the debug panel at start and seeds the interval timer from
 * updateInterval and the real-time clock.
 */
using UnityEngine;

public class FramesPerSecond : MonoBehaviour {
    private int frames = 0;
    private int gotIntervals = 0;
    private double timeleft = 0;
    private double lastSample = 0;
    private double accum = 0;

    public float updateInterval = 1.0f;
    private double fps = 15.0;
	

	void Start () {
        GameObject go = UIMng.SELF.PanelDebugObject.transform.Find("TextFPS").gameObject;
        go.GetComponent<UILabel>().text = string.Empty;
        timeleft = updateInterval;
        // Time.realtimeSinceStartup ignores Time.timeScale, so samples are not sped up by game
        // speed.
        lastSample = Time.realtimeSinceStartup;
    }

    private double GetFPS()
    {
        return fps;
    }

    private bool HasFPS()
    {
        // True only once gotIntervals reaches 3.
        return gotIntervals > 2;
    }

    void Update () {        
    }
}
