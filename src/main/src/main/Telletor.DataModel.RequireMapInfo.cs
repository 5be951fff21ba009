/*
 * Parses condition strings into cached ExistCondition objects, and holds a map request that
 * broadcasts its state changes as events. ParseConfig keeps one instance per distinct non-empty
 * string. An empty or null string gets a fresh instance with every field left at -1.
 * RequireMapInfo starts in the Asking state and dispatches a StateChange RequireMapInfoEvent only
 * when its state really changes.
 */
using Interface.Base;
using System.Collections.Generic;
using UnityEngine;

public class ExistCondition
{
    private int mLevel;
    private int mTaskId;
    private int mTaskState;
    private int mRoundId;

    public static ExistCondition ParseConfig(string config)
    {
        ExistCondition existCondition = null;
        if (!string.IsNullOrEmpty(config))
        {
            // Equal strings share one parsed instance from the static cache, so each distinct
            // string is parsed only once.
            if (!caches.ContainsKey(config))
            {
                caches[config] = new ExistCondition(config);
            }
            existCondition = caches[config];
        }
        else
        {
            existCondition = new ExistCondition(null);
        }

        return existCondition;
    }

    public ExistCondition(string config)
    {
        // -1 marks a condition kind that the string did not set.
        mLevel = -1;

        mTaskId = -1;
        mTaskState = -1;

        mRoundId = -1;

        Parse(config);
    }

    public void Parse(string config)
    {
        if (!string.IsNullOrEmpty(config))
        {
            List<string[]> dataList = TemplateUtil.ParseFieldTo2DList(config);
            foreach (string[] data in dataList)
            {
                // The first element of each row picks the kind, and unknown kinds are skipped; a
                // row of 1, 100, 2 sets task 100 with state 2. int.Parse throws a FormatException
                // on non-numeric text.
                switch (int.Parse(data[0]))
                {
                    case 1: //Task
                        mTaskId = int.Parse(data[1]);
                        mTaskState = int.Parse(data[2]);
                        break;
                    case 2: //Level
                        mLevel = int.Parse(data[1]);
                        break;
                    case 3: //Round
                        mRoundId = int.Parse(data[1]);
                        break;
                }
            }
        }
    }

    private static Dictionary<string, ExistCondition> caches = new Dictionary<string, ExistCondition>(); 
}

public class RequireMapInfo : EventDispatcher
{
    private int mMapId;
    private Vector3 mBornPoint;

    private RequireMapInfoState mState;

    public RequireMapInfo(int mapId)
    {
        mMapId = mapId;
        // Reads the born point from this map's template, whereas the other constructor takes it as
        // given.
        mBornPoint = SceneUtil.Template2DToVector(TemplateManager.inst.GetTemplate<MapTemplate>(mapId).born_point);

        mState = RequireMapInfoState.Asking;
    }

    public RequireMapInfo(int mapId, Vector3 bornPoint)
    {
        mMapId = mapId;
        mBornPoint = bornPoint;

        mState = RequireMapInfoState.Asking;
    }

    public int mapId
    {
        get { return mMapId; }
    }

    public Vector3 bornPoint
    {
        get { return mBornPoint; }
    }

    public RequireMapInfoState state
    {
        get { return mState; }
        set
        {
            // Assigning the current state again is ignored, so listeners only hear real
            // transitions.
            if (mState != value)
            {
                mState = value;
                DispatchEvent(new RequireMapInfoEvent(RequireMapInfoEvent.StateChange));
            }
        }
    }
}

public class RequireMapInfoEvent : CustomEvent
{
    public const string StateChange = "StateChange";

    public RequireMapInfoEvent(string type, object data = null)
        : base(type, data) { }
}
