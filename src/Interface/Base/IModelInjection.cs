/*
 * Declares the ids a receiver needs and the two methods that hand it one model or a list.
 */
using System.Collections.Generic;

namespace Interface.Base
{
    /// <summary>
    /// 模型注入：先注入ModelId对应的模型，再按OtherModelId的顺序注入其它模型
    /// </summary>
    public interface IModelInjection
    {
        int ModelId { get; }
        void InjectModel(IModel modelI);
        int[] OtherModelId { get; }
        void InjectOtherModels(List<IModel> modelsI);
    }
}
