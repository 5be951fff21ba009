/*
 * Tracks popup views by name, loading each view the first time it is opened, then showing or
 * hiding it through a ViewData record that also holds one pending callback. OpenView and CloseView
 * only set ViewData.Open and Callback. The view's PopContainer arrives later from
 * ResourceManager.GetUIView, and assigning it to ViewData.View applies the current open state and
 * fires any waiting callback. Loading a view also requests the atlases and bitmap fonts its
 * sprites and labels name, and gives other labels the CommonFont read in Setup. The UI and
 * background layers are hidden by moving them up 10000 units and shown by moving them back to
 * zero, which notifies the PopContainers beneath them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utils
{
	/// <summary>
	/// UI manager.是弹窗统一管理的地方
	/// </summary>
	public class UIManager : Interface.Base.IManager
	{
		/// <summary>
		/// Holds the open state, the loaded view and one pending callback for one view name; the
		/// callback runs once, as soon as both it and the view are set, and is then cleared.
		/// </summary>
		public class ViewData
		{
			private bool open;
			private PopContainer view;
			private Action<PopContainer> callback;

			public bool Open
			{
				get { return open; }
				set
				{
					open = value;
					// Before the view has loaded there is nothing to show; the View setter applies
					// the stored state once the view arrives.
					if (View != null)
					{
						View.Show(open);
					}
				}
			}

			public PopContainer View
			{
				get { return view; }
				set
				{
					view = value;
					// A newly assigned view is shown first; if it was closed while loading, the
					// hide call is handed to FrameSlicer.Delay.
					view.Show(true);
					if (!Open) FrameSlicer.Delay(() => view.Show(false));
					if (callback != null)
					{
						callback(View);
						callback = null;
					}
				}
			}

			public Action<PopContainer> Callback
			{
				get { return callback; }
				set
				{
					callback = value;
					// If the view already exists, the callback runs at once; otherwise it waits
					// for the View setter, and assigning another callback meanwhile replaces it.
					if (View != null && callback != null)
					{
						callback(View);
						callback = null;
					}
				}
			}
		}

		readonly Dictionary<string, ViewData> viewDictionary = new Dictionary<string, ViewData>();

		public class PopContainerData
		{
			public Dictionary<GameObject,Vector3> dic = new Dictionary<GameObject, Vector3>();
			public int currentHiddenDepth = 0;
		}
		private Dictionary<int,PopContainerData> _popContainerHideDic = new Dictionary<int, PopContainerData>();

		public PopContainerData hiddenObjectDic(int depth)
		{
			// Creates an empty record the first time a depth is asked for, so it never returns
			// null.
			if (_popContainerHideDic.ContainsKey(depth)) return _popContainerHideDic[depth];
			else
			{
                _popContainerHideDic[depth] = new PopContainerData();
				return _popContainerHideDic[depth];
			}
		}
		public void ClearHidenObjDic()
		{
			_popContainerHideDic.Clear();
		}
		public Dictionary<GameObject, Vector3> objPositionDic = new Dictionary<GameObject, Vector3>();

		public void SaveObjPosition(GameObject obj,Vector3 vec)
		{
		    // Only the first position saved for an object is kept; later calls for the same object
		    // are ignored.
		    if (!objPositionDic.ContainsKey(obj)) objPositionDic[obj] = vec;
		}

		public Vector3 getobjPositon(GameObject obj)
		{
			if (objPositionDic.ContainsKey(obj))
			{
				return objPositionDic[obj];
			}
			// An object with no saved position gives Vector3.zero, the same as one saved at the
			// origin.
			return Vector3.zero;
		}

		/// <summary>
		/// 通知弹窗里面的所有PopContainer进场了.
		/// </summary>
		/// <param name="tag">PopContainer</param>
		public void NotifyChildPopInVec(GameObject tag)
		{
			// true includes inactive children; each call is wrapped so a failing container is
			// logged and the rest are still notified.
			var pcs = tag.GetComponentsInChildren<PopContainer>(true);
			foreach (var pc in pcs)
			{
				try
				{
					pc.NotifyPopInVec();
				}
				catch (Exception e)
				{
					DebugUtil.LogError(pc.GetType() + " NotifyPopInVec failed!\n" + e.ToString());
				}
			}
		}
		/// <summary>
		/// 隐藏UI层
		/// </summary>
		public void HideAllUI()
		{
			HideUILayer();
			HideBackground();
		}
		public void HideBackground()
		{
			GameUITools.background.gameObject.transform.localPosition = new Vector3(0, 10000, 0);
		}
		public void HideUILayer()
		{
			GameUITools.ui.gameObject.transform.localPosition = new Vector3(0, 10000, 0);
		}

		/// <summary>
		/// 显示UI层
		/// </summary>
		public void ShowBackground()
		{
			// Only a background that is off its origin is moved and notified, so repeated calls
			// notify once; ShowUILayer notifies on every call.
			if (!Mathf.Approximately(GameUITools.background.gameObject.transform.localPosition.y, 0)) 
			{
				GameUITools.background.gameObject.transform.localPosition = Vector3.zero;
				NotifyChildPopInVec(GameUITools.background.gameObject);

			}
		}

		public void ShowUILayer()
		{
			GameUITools.ui.gameObject.transform.localPosition = Vector3.zero;
			NotifyChildPopInVec(GameUITools.ui.gameObject);
		}
		public void ShowAllUI()
		{
			ShowBackground();
			ShowUILayer();
		}

        private UIManager()
        {
        }

	    private static UIManager _inst;

	    public static UIManager inst
	    {
	        get
	        {
	            // Created on first access; the private constructor makes this the only instance.
	            if (_inst == null)
	            {
	                _inst = new UIManager();
	            }

	            return _inst;
	        }
	    }

	    public Font CommonFont { get; private set; }

	    private ResourceManager resourceManager;

		private bool bSetup = false;

		public void Setup(ResourceManager resManager,Action finishCallback)
		{
		    // A second call returns without running finishCallback.
		    if (bSetup) return;
		    bSetup = true;
		    resourceManager = resManager;
		    resourceManager.GetUIView("FontView", go =>
		                                          {
		                                              // resourceManager and CommonFont are set here, so
		                                              // Setup must run before OpenView; labels replaced
		                                              // before this font view loads get a null font.
		                                              CommonFont = GameUITools.FindChild<UILabel>(go, "fontLabel").trueTypeFont;
                                                      if (finishCallback != null) finishCallback();
		                                          });
		}
         
        /// 此处返回的T类型不具有普遍性，应减少使用，如FunctionSwitcherView
	    public void OpenView<T>(string viewName, string atlasName, Action<T> callBack = null)
	        where T : PopContainer
	    { 
			ViewData data;
			Action<PopContainer> cb = t =>
			                          {
                                          if (callBack != null) callBack(t as T);
			                          };
			// A known name reuses its record: reopening shows a loaded view and runs the callback
			// at once, or, during loading, replaces the waiting callback.
			if (viewDictionary.TryGetValue(viewName, out data))
			{
				data.Open = true;
				data.Callback = cb;
			}
			else
			{
				// The record is stored before the view loads, so another OpenView or a CloseView
				// during the load acts on it and no second load starts.
				data = new ViewData { Open = true, Callback = cb };
				viewDictionary.Add(viewName, data);

                // The named atlas is requested with an empty callback; each sprite below requests
                // its own atlas.
                resourceManager.GetUIAtlas(atlasName, go => { });

				resourceManager.GetUIView(viewName, obj =>
				{
					var spritesArr = obj.GetComponentsInChildren<UISprite>(true);
					
					foreach (var s in spritesArr)
					{
						var sName = s.atlas != null ? s.atlas.name : s.atlasName;
						if (sName != null && sName.Contains("Icon_"))
						{
						    continue;// 图标不做加载
						}
					    this.LoadAtlas(s);
					}

					var labArr = obj.GetComponentsInChildren<UILabel>(true);
					foreach (var l in labArr)
					{
						if (l.bitmapFont != null)
						{
							this.LoadFont(l);
						}
						else
						{
							this.ReplaceFont(l);
						}
					}

					ViewUtils.SetBtnScale(obj, 0);

				    // The component is added only after atlases, fonts and button scale are
				    // handled, and assigning it to data.View applies the open state and fires the
				    // callback.
				    PopContainer v = obj.AddComponent<T>();

				    data.View = v;
				});
			}
		}

		public void CloseView(string viewName)
		{
			ViewData data;
			if (viewDictionary.TryGetValue(viewName, out data))
			{
				data.Open = false;
				// Clearing the callback keeps a view closed during loading from being passed to
				// the earlier OpenView caller.
				data.Callback = null;
			}
		}

		private void LoadAtlas(UISprite s)
		{
			string sName = s.atlas != null ? s.atlas.name : s.atlasName;
			// The name comes from the assigned atlas if there is one, else from atlasName; sprites
			// with no name are left as they are.
			if (!string.IsNullOrEmpty(sName))
			{
				this.resourceManager.GetUIAtlas(sName, o =>
				                                       {
				                                           // The atlas is swapped in only if GetUIAtlasRes
				                                           // finds it after the load; otherwise the sprite
				                                           // keeps its current atlas.
				                                           var atlas = this.resourceManager.GetUIAtlasRes(sName);
				                                           if (atlas != null)
				                                           {
				                                               s.atlas = atlas;
				                                           }
				                                       });
			}
		}

		private void LoadFont(UILabel l)
		{
			var lName = l.bitmapFont.name;

			this.resourceManager.GetUIFont(lName, o =>
			                                          {
			                                              var font = this.resourceManager.GetUIFontRes(lName);
			                                              if (font != null)
			                                              {
			                                                  l.bitmapFont = font;
			                                              }
			                                          });
		}

		private void ReplaceFont(UILabel lab)
		{
			lab.trueTypeFont = CommonFont;
		}
	}
		
}
