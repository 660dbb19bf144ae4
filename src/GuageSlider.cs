/*
 * Shows a timed progress slider that follows a target object. When the time runs out, it sends the
 * named message to the target and destroys itself. SetControlObject supplies the target, the
 * duration and the message name. If the target is gone by the end of the duration, the slider is
 * destroyed without sending anything.
 */
using UnityEngine;


public class GuageSlider : MonoBehaviour
{
    GameObject m_controlObject;
    float m_completeTime = 0.0f;
    float m_accumTime = 0.0f;
    string m_functionName;

    void SetCompleteTime(float fTime)
    {
        m_accumTime = 0.0f;
        m_completeTime = fTime;
    }

    public void SetControlObject(GameObject go, float fCompleteTime, string functionName)
    {
        m_controlObject = go;
        SyncTargetPos();
        SetCompleteTime(fCompleteTime);

        m_functionName = functionName;
    }

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Elapsed time is clamped to the duration, so with a 2-second duration the slider goes
        // from 0 to 1.0 and stays there.
        m_accumTime += Time.deltaTime;
        if (m_accumTime > m_completeTime)
        {
            if (m_controlObject == null)
            {
                Destroy(this.gameObject);
                return;
            }

            m_accumTime = m_completeTime;
        }
        transform.FindChild("Slider").GetComponent<UISlider>().sliderValue = m_accumTime / m_completeTime;

        // The message is sent once, because the slider object is destroyed in the same step.
        if (m_controlObject && transform.FindChild("Slider").GetComponent<UISlider>().sliderValue >= 1.0f)
        {
            m_controlObject.SendMessage(m_functionName);
            Destroy(this.gameObject);
        }
    }

    void LateUpdate()
    {
        SyncTargetPos();
    }

    void SyncTargetPos()
    {
        if (m_controlObject == null)
        {
            return;
        }

        Vector3 vPos = m_controlObject.transform.position;
        // The slider sits above the target by 1.2 times the collider height reported by its IGear
        // component, so the target needs that component.
        vPos.y += m_controlObject.GetComponent<IGear>().GetBoxCollider().y * 1.2f;

		transform.position = vPos;
    }

    /// <summary>
    /// True while a target is set and still exists.
    /// </summary>
    public bool IsObjectArrangeing()
    {
        return m_controlObject != null;
    }
}
