/*
 * Wraps a scene item template as a non-living Role. When the template's pic_id contains "{", it is
 * parsed as pairs of stage and model id, and SetStageModelId later picks the model for a stage.
 * Otherwise pic_id is a single model id applied at once, along with the template name. The item's
 * type, load type and model style are cast from the template's numeric fields.
 */
using System.Collections.Generic;

public class Item : Role
{
    private SceneItemTemplate mTemplate;
    private Dictionary<int, int> stageModelDic;

    public Item(long id,SceneItemTemplate template) :base(id)
    {
        mTemplate = template;
        lifeState = RoleLifeState.NonLive;
    
        if (mTemplate.pic_id.Contains("{"))
        {
            stageModelDic = new Dictionary<int, int>();
            string[,] presenceModelIdStageArray = TemplateUtil.ParseFieldTo2DArray(mTemplate.pic_id);
            // Length counts every cell of the two-column array, so halving gives the row count;
            // e.g. 3 rows give 6 cells and 3 pairs.
            int p = presenceModelIdStageArray.Length / 2;
            for (int i = 0; i < p; i++)
            {
                int stage = int.Parse(presenceModelIdStageArray[i, 0]);
                int picId = int.Parse(presenceModelIdStageArray[i, 1]);
                // A repeated stage throws from Dictionary.Add, and a non-numeric cell throws from
                // int.Parse, both inside the constructor.
                stageModelDic.Add(stage,picId);
            }
        }
        else
        {
            modelId = int.Parse(mTemplate.pic_id);
            name = mTemplate.name;
        }

    }

    public void SetStageModelId(int tStage,bool hasTeam = false ,int playerCount = 0) 
    {
        // Unknown stages and single-model items leave modelId, stage and cupInfo unchanged.
        if (stageModelDic == null || !stageModelDic.ContainsKey(tStage))
            return;
        modelId = stageModelDic[tStage];
        stage = tStage;
        if (hasTeam)
        {
            cupInfo = playerCount;
        }
        else
        {
            cupInfo = 0;
        }
    } 

    public override RoleType type
    {
        get { return RoleType.Item; }
    }

    public SceneItemTemplate template
    {
        get { return mTemplate; }
    }

    public SceneItemType itemType
    {
        get
        {
            return (SceneItemType)mTemplate.type;
        }
    }

    public SceneItemLoadType loadType
    {
        get
        {
            return (SceneItemLoadType)mTemplate.load_type;
        }
    }

    public SceneRoleStyleType modelType
    {
        get
        {
            return (SceneRoleStyleType)mTemplate.pic_type;
        }
    }
}
