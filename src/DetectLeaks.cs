/*
 * Component whose OnGUI handler is empty, so it draws nothing.
 */
using UnityEngine;
 
public class DetectLeaks : MonoBehaviour
{
    void OnGUI()
    {
    }
}
