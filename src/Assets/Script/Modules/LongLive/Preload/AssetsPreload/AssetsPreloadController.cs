/*
 * Requests a fixed list of shaders by name as soon as a manager is injected, passing each result
 * to ShaderConst.Add. Model injection and Dispose do nothing, OtherModelId returns null, and
 * ModelId is never set here, so it stays 0. The callback receives the result as an object and
 * casts it with as, so a result that is not a Shader reaches ShaderConst.Add as null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Interface.Base;
using Data;

namespace AssetsPreload
{
    public class AssetsPreloadController : IController, IModelInjection, IDisposable, IManagerInjection
    {

        private Manager manager;
        /// <summary>
        /// Every name here is passed to resourceManager.GetShader during InjectManager, so adding a
        /// name is enough to have it requested at startup.
        /// </summary>
        private readonly string[] shaderAry = new[]{
        "ScreenColorMix",
        "EffectGray",
        "LightmapUnlitTint",//灰色场景材质
        "GrayScale2D",
        "UnlitTransTint",
        "GrayScaleUnlit",
        "RadialBlur",
        "UnlitColorAdjustment",
        "ScreenGradient",
        "GaussianBlur",
        "ColorBlendUnlit",
        "ColorBlendTransparent",
        "UnlitTransGrid",
        "TransparentColoredGradual",
        "BlendAlphaClip",
        "DDCullModelDiffuse",//卡顿剔除 模型shader
        "DDCullPolygon",//卡顿剔除 面片shader
        "DDCullPolygonEdge",//卡顿剔除 边缘shader
        "Internal-Colored",
        "ModelUnlit"
      };

        #region IController 实现

        public void InjectModel(IModel modelI)
        {

        }

        public void InjectOtherModels(List<IModel> modelsI)
        {

        }

        public int ModelId { get; private set; }

        public int[] OtherModelId
        {
            get
            {
                return null;
            }
        }

        #endregion

        #region IDisposable 实现

        public void Dispose()
        {

        }

        public void InjectManager(IManager managerI)
        {
            // The as cast yields null for any other IManager type, and LoadShader would then throw
            // on manager.resourceManager.
            this.manager = managerI as Manager;
            //加载shader
            LoadShader();
        }

        private void LoadShader()
        {
            foreach (var shader in shaderAry)
            {
                manager.resourceManager.GetShader(shader, s => ShaderConst.Add(s as Shader));
            }
        }
        #endregion
    }
}
