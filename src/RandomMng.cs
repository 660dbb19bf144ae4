/*
 * Precomputes small random floats and hands them out in a repeating cycle from one shared
 * instance; both getters advance the same index, so alternating calls skip entries in each list.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomMng
{
    static RandomMng instance = null;
    List<float> m_RandData = new List<float>();
    List<float> m_RandRate = new List<float>();
    int m_iRandIndex = 0;
	
    public static RandomMng GetInstance()
    {
        if (instance == null)
        {
            instance = new RandomMng();
        }
		
        return instance;
    }
	
    /// <summary>
    /// Appends 100 entries to each list per call, so a second call grows them to 200; an integer
    /// draw of 500 becomes 0.005.
    /// </summary>
    public void SetRandomData()
    {
        for (int i = 0; i < 100; i++)
        {
            m_RandData.Add((float)MersenTwister.RandomRange(100, 1000) * 0.00001f);
            m_RandRate.Add(MersenTwister.RandomRange(0.1f, 1.0f) * 0.00001f);
        }
    }
	
    public float GetRandomValue()
    {
        if (m_RandData.Count == 0 || m_RandRate.Count == 0)
        {
            SetRandomData();
        }
	    
        // Wraps to the start after the last entry, repeating the sequence.
        if (m_iRandIndex >= m_RandData.Count)
        {
            m_iRandIndex = 0;
        }
        return m_RandData[m_iRandIndex++];
    }
	
    public float GetRandomRate()
    {
        if (m_RandData.Count == 0 || m_RandRate.Count == 0)
        {
            SetRandomData();
        }
	    
        if (m_iRandIndex >= m_RandRate.Count)
        {
            m_iRandIndex = 0;
        }
        return m_RandRate[m_iRandIndex++];
    }//GetRandomRate
}
