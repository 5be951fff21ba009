/*
 * Drives game updates from Unity's frame callbacks. ITick objects are updated once per physics
 * step with the fixed timestep. IRenderTick objects are updated once per rendered frame with the
 * frame time and the number of whole fixed steps that frame spans. FrameSlicer.Update runs at the
 * end of every frame, even before Init has created the render list.
 */
using System;
using System.Collections.Generic;
using Interface.Base;
using UnityEngine;

namespace Utils
{
	/// <summary>
	/// 驿动时间
	/// </summary>
	public class TickManager : MonoBehaviour ,ITickManager
	{
		#region 变量
		/// <summary>
		/// Tick列表
		/// </summary>
		private List<ITick> tickList;
		/// <summary>
		/// 绘制Tick列表
		/// </summary>
		private List<IRenderTick> renderTickList;
		/// <summary>
		/// 驿动Tick的时间戳
		/// </summary>
		private float lastUpdateTime;
		/// <summary>
		/// 绘制Tick的时间戳
		/// </summary>
		private float lastRenderTime;
		/// <summary>
		/// deta时间
		/// </summary>
		private float deltaTime;
		/// <summary>
		/// 偏移量
		/// </summary>
		private int count;
		#endregion
		
		#region 接口方法
		/// <summary>
		/// Init must run first, since the lists are created there; a tick that is already
		/// registered is not added twice.
		/// </summary>
		public void AddTick ( ITick tick )
		{
			if ( !tickList.Contains ( tick ) )	tickList.Add ( tick );
		}
		
		public void RemoveTick ( ITick tick )
		{
			if ( tickList.Contains ( tick ) )	tickList.Remove ( tick );
		}

		public bool Contains ( ITick tick )
		{
			return tickList.Contains ( tick );
		}

		public void AddRenderTick ( IRenderTick tick )
		{
			if ( !renderTickList.Contains ( tick ) )	renderTickList.Add ( tick );
		}

		public void RemoveRenderTick ( IRenderTick tick )
		{
			if ( renderTickList.Contains ( tick ) )	renderTickList.Remove ( tick );
		}

		public bool ContainsRenderTick ( IRenderTick tick )
		{
			return renderTickList.Contains ( tick );
		}
		#endregion

		#region MonoBehavior
		void FixedUpdate ( )
		{
			if ( tickList == null )	return;
			lastUpdateTime = Time.time - lastUpdateTime;
			deltaTime = Time.fixedDeltaTime;
		    // Count is read on each pass, so a tick added during the loop is also updated in this
		    // step.
		    for (int i = 0; i < tickList.Count; i++)
		    {
                ITick tick = tickList[i];
                if (tick != null) tick.Update(1, deltaTime);
		    }
		}
		
		void Update ( )
		{
            if (renderTickList == null)
            {
                FrameSlicer.Update();                
                return;
            }
            lastRenderTime = Time.time;
            deltaTime = Time.deltaTime;
            // Truncated: a 0.05 s frame with a 0.02 s step gives 2, and a frame shorter than one
            // step gives 0.
            count = (int)(deltaTime / Time.fixedDeltaTime);
            // len is captured once, so render ticks added during the loop first run on the next
            // frame.
            for (int i = 0, len = renderTickList.Count; i < len; i++)
            {
                IRenderTick tick = renderTickList[i];
                if (null != tick)
                {
                    tick.Update(count, deltaTime); 
                }
            }
            FrameSlicer.Update();
		}

		void Awake ( )
		{
			lastUpdateTime = Time.time;
			lastRenderTime = Time.time;
		}
		#endregion

		#region 初始化
		public void Init ( )
		{
		    if (tickList == null) tickList = new List<ITick>();
            if (renderTickList == null) renderTickList = new List<IRenderTick>();
		}
		#endregion
	}
}
