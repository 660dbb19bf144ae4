/*
 * Destroys the object named StringMngToo and loads scene index 1 asynchronously. Once loading is
 * done, each Update clears CBaseTree.bLive and calls Optimization.
 */
using UnityEngine;
using System.Collections;

public class ReStart : MonoBehaviour
{
    AsyncOperation async;

    void Awake()
    {

    }
        
	IEnumerator Start ()
    {
        Destroy(GameObject.Find("StringMngToo"));

        async = Application.LoadLevelAsync(1);

        yield return async;
    }

    void Update()
    {
        if (async != null && async.isDone)
        {
            CBaseTree.bLive = false;
            Util.GetInstance().Optimization();
        }
    }
}
