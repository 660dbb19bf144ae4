/*
 * Keeps one instance of each packet processor, keyed by class name, behind a lazily created
 * singleton. LoadProcessores builds the fixed set once. LoadProcessor creates and initialises a
 * processor on its first request and returns the stored one after that.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProcessorManager
{
    private static ProcessorManager instance = null;
    public static ProcessorManager SELF
    {
        get
        {
            if (instance == null)
            {
                instance = new ProcessorManager();
            }
            return instance;
        }
    }
    private Dictionary<string, GeneralProcessor> processorMap = new Dictionary<string, GeneralProcessor>();

    /// <summary>
    /// This is set before any processor is built, so a second LoadProcessores call returns at once
    /// even if the first one threw partway.
    /// </summary>
    private bool m_InitFlag = false;

    public ProcessorManager()
    {
    }

    public void LoadProcessores()
    {
        if (m_InitFlag)
        {
            return;
        }
        m_InitFlag = true;

        LoadProcessor<LoginProcessor>();
        LoadProcessor<ServerProcessor>();
        LoadProcessor<CollectionProcessor>();
        LoadProcessor<FloorProcessor>();
        LoadProcessor<HeroProcessor>();
        LoadProcessor<GearProcessor>();
        LoadProcessor<ShopProcessor>();
        LoadProcessor<VIPProcessor>();
        LoadProcessor<CalenderProcessor>();
        LoadProcessor<GameEventProcessor>();
        LoadProcessor<FriendProcessor>();
        LoadProcessor<RankProcessor>();
        LoadProcessor<DailyActiveProcessor>();
        LoadProcessor<VentureProcessor>();
        LoadProcessor<InvadePveProcessor>();
        LoadProcessor<InvadeFightProcessor>();
        LoadProcessor<TutorialProcessor>();
        LoadProcessor<SDKPlusProcessor>();
        LoadProcessor<PayProcessor>();
        LoadProcessor<NewProcessor>();
    }

    public GeneralProcessor LoadProcessor<T>() where T : GeneralProcessor, new()
    {
        // The key is the simple type name without its namespace; a repeat call returns the stored
        // instance without calling Initialize again.
        if (processorMap.ContainsKey(typeof(T).Name))
        {
            return processorMap[typeof(T).Name];
        }

        T processor = new T();
        // Initialize runs before the instance is stored, so an exception there leaves nothing in
        // the map.
        processor.Initialize();

        processorMap.Add(typeof(T).Name, processor);

        return processor;
    }

    public void UnLoadProcessor<T>() where T : GeneralProcessor, new()
    {
        // This only drops the map entry, with no teardown call. A later LoadProcessor builds a
        // fresh processor, but m_InitFlag stays set, so LoadProcessores will not restore it.
        if (processorMap.ContainsKey(typeof(T).Name))
        {
            processorMap.Remove(typeof(T).Name);
        }
    }
}
