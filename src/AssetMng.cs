/*
 * Lazily creates one AssetMng on a new GameObject named "AssetMng" and returns that same component
 * on later calls.
 */
using UnityEngine;

public class AssetMng : MonoBehaviour
{            
    static AssetMng instance = null;

    public static AssetMng GetInstance()
    {
        // A destroyed Unity object compares equal to null here, so a destroyed instance is
        // replaced by a fresh one.
        if (instance == null)
        {
            GameObject gameObject = new GameObject();
            gameObject.name = "AssetMng";
            instance = gameObject.AddComponent<AssetMng>();
        }

        return instance;
    }   
}
