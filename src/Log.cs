using UnityEngine;
/// <summary>
/// Every Unity message handler here is empty.
/// </summary>
public class Log : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	}

    void Start()
    {
        
    }
    void Update()
    {
        
    }
}
