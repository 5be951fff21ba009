/*
 * Builds long scene ids: NewId counts up from 900000000001, while the getters add a template id to
 * a fixed base, e.g. NPC template 42 gives 100000000042.
 */
using UnityEngine;

public static class SceneIdGen
{
    private static long seed = 900000000000L;

    public static long NewId
    {
        get { return ++seed; }
    }

    public static long GetClientNpcId(int npcTemplateId)
    {
        return 100000000000L + (long)npcTemplateId;
    }

    public static long GetTaskMineId(int taskMineTemplateId)
    {
        return 200000000000L + (long)taskMineTemplateId;
    }

    public static long GetWildMineId(int wildMineTemplateId)
    {
        return 300000000000L + (long)wildMineTemplateId;
    }
}
