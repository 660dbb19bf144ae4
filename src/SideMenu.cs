/*
 * Every frame, logs this object's x position, plus a label when x passes 200 units on either side.
 */
using UnityEngine;

public class SideMenu : MonoBehaviour
{
    void Awake()
    {

    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 goPos = transform.position;
        Util.CustomLog(goPos.x.ToString());
        if (transform.position.x > 200.0f)
            Util.CustomLog("Call Gear");
        else if (transform.position.x < -200.0f)
            Util.CustomLog("Call Info");
    }
}
