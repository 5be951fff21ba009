/*
 * Builds and refreshes a scrollable chat panel for picking an area sub-channel: a top block of up
 * to six recently chosen areas read from PlayerPrefs, a tip label, then one item per channel-5
 * area template. SetAdjustBackGroud must run before the first Show, because Show's one-time setup
 * sizes the scroll clip from that background sprite, and Init must supply the ChatModel whose
 * current sub-channel and state dictionary fill both blocks. Show lays out the recent block first
 * because its last row fixes the Y offset where the full list starts. Clicking an item sends
 * request 15007, fires ChooseAreaCallback and moves that id to the front of the saved recent list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using pb;
using UnityEngine;

namespace GameData
{

    class ChatChooseAreaPanel : MonoBehaviour
    {
        /// <summary>
        /// Separator written after every id in the saved string, so a stored value looks like
        /// "9;3;7;" and splitting yields a trailing empty entry that readers skip.
        /// </summary>
        const string PrefSplistChar = ";";
        ChatModel mChatModel;

        GameObject mItem;
        UILabel mTip1;
        UILabel mTip2;
        List<ChatChannelAreaTemplate> mChatChannelAreaTemplateList;

        /// <summary>
        /// Six fixed slots for the recent-areas block, indexed by position in the split saved
        /// string; a slot stays null until first needed and is reused on later Shows.
        /// </summary>
        List<AreaItem> AreaItemListCurrent = new List<AreaItem> {
            null,
            null,
            null,
            null,
            null,
            null
        };
        /// <summary>
        /// One item per channel-5 template, in the same order as mChatChannelAreaTemplateList, so
        /// index i in both lists refers to the same area.
        /// </summary>
        List<AreaItem> AreaItemListAll = new List<AreaItem>();

        /// <summary>
        /// Y of the tip label under the recent block, computed by UpdateCurrentAreas and consumed
        /// by UpdateAllAreas.
        /// </summary>
        float mTip2PosY;

        /// <summary>
        /// Per-player PlayerPrefs key, set on each Show so a different logged-in player gets a
        /// separate recent list.
        /// </summary>
        private string mPrefsKey;
        public Action ChooseAreaCallback { get; set; }

        public ChatChooseAreaPanel()
        {
            mChatChannelAreaTemplateList = new List<ChatChannelAreaTemplate>();
            mItemsHeight = 0;
        }

        private UISprite mScrollBackGround;
        private UIScrollView mScrollView;

        private GameObject mItemContainer;
        /// <summary>
        /// Content height last passed to AdjustContainerSize; it starts at 0, so the first clip
        /// update sizes the container to just the viewport.
        /// </summary>
        private int mItemsHeight;

        private bool mInitDone = false;
        /// <summary>
        /// Runs its body once; repeated Shows would otherwise clone every template item again.
        /// </summary>
        private void InitComponents()
        {
            if (mInitDone) return;
            mInitDone = true;
            mItem = GameUITools.FindChild(gameObject, "areaScrollView/Container/item");
            mTip1 = GameUITools.FindChild<UILabel>(gameObject, "areaScrollView/Container/tip1");
            mTip2 = GameUITools.FindChild<UILabel>(gameObject, "areaScrollView/Container/tip2");
            mScrollView = GameUITools.FindChild<UIScrollView>(gameObject, "areaScrollView");
            mItemContainer = GameUITools.FindChild(gameObject, "areaScrollView/Container");
            UpdateClipSize();
            // Templates are read once here, so later template changes only appear in a new panel
            // instance.
            List<ChatChannelAreaTemplate> tempList = TemplateManager.inst.GetTemplateList<ChatChannelAreaTemplate>();
            for (int i = 0; i < tempList.Count; i++)
            {
                ChatChannelAreaTemplate t = tempList[i];
                if (t.channel_id == 5)
                    mChatChannelAreaTemplateList.Add(t);
                else
                {
                    break; // 因为已按channel_id进行升序排列, 碰到不相等的时候直接break出去
                }
            }
            // Orders by ascending seq; the comparer never returns 0, so equal seq values keep no
            // guaranteed order.
            mChatChannelAreaTemplateList.Sort((left, right) => {
                if (left.seq < right.seq)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }

            });
            // Each item is cloned next to the hidden prototype and only gets its id now; positions
            // and labels are set in UpdateAllAreas.
            for (int i = 0; i < mChatChannelAreaTemplateList.Count; i++)
            {
                GameObject tObj = GameUITools.AddNewChild(mItem.transform.parent.gameObject, mItem);
                var comp = tObj.AddComponent<AreaItem>();
                comp.Show();

                AreaItemListAll.Add(comp);
                comp.ChanelId = mChatChannelAreaTemplateList[i].channel_category_id;
                UIEventListener.Get(comp.gameObject).onClick = OnClickItem;
            }
        }

        /// <summary>
        /// Fits the scroll panel's clip to the background sprite with a small inset, e.g. a 404x303
        /// background gives a 400x300 clip centred at (200, -148), so the clip's top-left sits at
        /// about the container origin.
        /// </summary>
        private void UpdateClipSize()
        {
            float height = mScrollBackGround.height - 3;
            float width = mScrollBackGround.width - 4;

            mScrollView = GameUITools.FindChild<UIScrollView>(gameObject, "areaScrollView");
            Vector4 vector = mScrollView.panel.baseClipRegion;
            mScrollView.panel.baseClipRegion = new Vector4(width / 2, -height / 2 + 2, width, height);
            AdjustContainerSize(mItemsHeight);
        }

        /// <summary>
        /// Sets the container sprite height to at least the visible clip height so it never shrinks
        /// below the viewport; with a 300 clip and 180 content it becomes 300, with 520 content it
        /// becomes 520.
        /// </summary>
        private void AdjustContainerSize(float height, bool keepSelfHeight = false)
        {
            mItemsHeight = (int)height;
            float tempHeight = height;
            // When asked, the container's current height also counts, so it can only grow.
            if (keepSelfHeight)
                tempHeight = Mathf.Max(height, mItemContainer.GetComponent<UISprite>().height);

            float viewHeight = mScrollView.panel.baseClipRegion.w;
            height = Mathf.Max(viewHeight, tempHeight);
            mItemContainer = GameUITools.FindChild(gameObject, "areaScrollView/Container");
            mItemContainer.GetComponent<UISprite>().height = (int)height;
        }

        /// <summary>
        /// Must be called before the first Show; UpdateClipSize reads this sprite's size.
        /// </summary>
        public void SetAdjustBackGroud(GameObject backGround)
        {
            mScrollBackGround = backGround.GetComponent<UISprite>();
        }

        public void Init(ChatModel chatModel)
        {
            mChatModel = chatModel;
        }


        /// <summary>
        /// Order matters: components must exist before the recent block is built, and the recent
        /// block must set mTip2PosY before the full list is placed.
        /// </summary>
        public void Show(bool isShow = true)
        {
            if (isShow)
            {
                mPrefsKey = SelfPlayer.inst.id + ".CurrentArea";
                gameObject.SetActive(true);
                InitComponents();
                UpdateCurrentAreas();
                UpdateAllAreas();
                mScrollView.ResetPosition();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Clicking the already active sub-channel only shows a notice; nothing is sent or saved.
        /// </summary>
        void OnClickItem(GameObject go)
        {
            var comp = go.GetComponent<AreaItem>();
            if(mChatModel.AreaSubChanelId == comp.ChanelId)
            {
                GameUITools.ShowMsg("你已选择了当前频道", false);
                return;
            }
            // ChooseAreaCallback is invoked without a null check, so a handler must be assigned
            // before any item can be clicked.
            ChooseAreaCallback();
            var msg = new cs_15007();
            msg.channel = ChatConst.CHANNEL_AREA;
            msg.sub_channel = comp.ChanelId;

            Manager.Instance.socketManager.Send(15007, msg);

            mChatModel.ShowChangeChanelMsg = true;
            SavePlayerPrefs(comp.ChanelId.ToString());
        }

        /// <summary>
        /// Keeps a newest-first list of at most six ids: existing ids move to the front, and a new
        /// seventh id drops the oldest. Example: "3;7;" plus 9 becomes "9;3;7;", and "3;7;" plus 7
        /// becomes "7;3;".
        /// </summary>
        private void SavePlayerPrefs(string selectChanelId)
        {
            string savedAreas = PlayerPrefs.GetString(mPrefsKey, null);
            if (string.IsNullOrEmpty(savedAreas))
            {
                PlayerPrefs.SetString(mPrefsKey, selectChanelId + PrefSplistChar); 
                return;
            }
            string[] areaArry = savedAreas.Split(';');
            List<string> areaList = new List<string>();
            for (int i = 0; i < areaArry.Length; i++)
            {
                string area = areaArry[i];
                if (!string.IsNullOrEmpty(area))
                {
                    areaList.Add(area);
                }
            }
            // Reversed to oldest-first so the newest id can be appended and the oldest removed at
            // index 0; the write loop below reverses back.
            areaList.Reverse();
            if (areaList.Contains(selectChanelId))
            {
                areaList.Remove(selectChanelId);
                areaList.Add(selectChanelId);
            }
            else
            {
                // The limit of six matches the six slots in AreaItemListCurrent.
                if (areaList.Count < 6)
                {
                    areaList.Add(selectChanelId);
                }
                else
                {
                    areaList.RemoveAt(0);
                    areaList.Add(selectChanelId);
                }
            }
            string ret = "";
            for (int i = areaList.Count - 1; i >= 0; i--)
            {
                string area = areaList[i] + PrefSplistChar;
                ret += area;
            }
            PlayerPrefs.SetString(mPrefsKey, ret);
        }

        /// <summary>
        /// With no saved list yet, the current sub-channel seeds it, so the recent block always
        /// shows at least one item after the first Show.
        /// </summary>
        void UpdateCurrentAreas()
        {
            string savedAreas = PlayerPrefs.GetString(mPrefsKey, null);
            if (string.IsNullOrEmpty(savedAreas))
            {
                PlayerPrefs.SetString(mPrefsKey, mChatModel.AreaSubChanelId + PrefSplistChar);
                savedAreas = PlayerPrefs.GetString(mPrefsKey, null);
            }

            mTip1.gameObject.SetActive(true);
            AreaItem tempItem = null;
            string[] areaArry = savedAreas.Split(';');
            int count = 0;
                        
            var dic = mChatModel.AreaSubChanelStateDic;
            for (int i = 0; i < areaArry.Length; i++)
            {
                string area = areaArry[i];
                if (!string.IsNullOrEmpty(area))
                {
                    count++;
                    
                    // tempItem创建
                    GameObject tempGo;
                    // The slot index is the split position, so the saved order (newest first)
                    // fills slots left to right, top to bottom.
                    if (AreaItemListCurrent[i] == null)
                    {
                        tempGo = GameUITools.AddNewChild(mItem.transform.parent.gameObject, mItem);
                        tempItem = tempGo.AddComponent<AreaItem>();
                        tempItem.Show();
                        // Two columns 169.6 apart and rows 72.4 apart; slot 3 lands at x 196.4, y
                        // -147.0.
                        tempItem.transform.localPosition = new Vector2(26.8f + 169.59999f * (i % 2), -74.6f - 72.4f * (i / 2));
                        AreaItemListCurrent[i] = tempItem;
                        UIEventListener.Get(tempItem.gameObject).onClick = OnClickItem;
                    }
                    else
                    {
                        tempItem = AreaItemListCurrent[i];
                    }

                    // tempItem赋值
                    tempItem.ChanelId = int.Parse(area);
                    // Templates are looked up by the key of the area channel constant, an
                    // underscore and the saved id.
                    ChatChannelAreaTemplate areaTemp = TemplateManager.inst.GetTemplate<ChatChannelAreaTemplate>((ChatConst.CHANNEL_AREA) + "_" + area);
                    // An area missing from the state dictionary is shown with state 1.
                    int state = dic.ContainsKey(areaTemp.channel_category_id) ? dic[areaTemp.channel_category_id] : 1;
                    tempItem.UpdateArea(areaTemp.channel_local, state);
                }
            }
            // The tip label goes 55.5 below the last recent row: with three recent areas the last
            // one is at y -147.0, so mTip2PosY becomes -202.5.
            if (count > 0)
            {
                AreaItem ttItem = AreaItemListCurrent[count-1];
                mTip2PosY = ttItem.transform.localPosition.y - 55.5f;
            }
        }


        /// <summary>
        /// Places the full list in the same two-column grid, starting 55.5 below the tip label;
        /// with mTip2PosY -202.5 the first row is at -258.0 and the second at -330.4.
        /// </summary>
        void UpdateAllAreas()
        {
            mTip2.transform.localPosition = new Vector2(mTip2.transform.localPosition.x, mTip2PosY);
            float gapY = mTip2PosY - 55.5f;

            var dic = mChatModel.AreaSubChanelStateDic;
            for (int i = 0; i < AreaItemListAll.Count; i++)
            {
                AreaItem t = AreaItemListAll[i];

                t.transform.localPosition = new Vector2(26.8f + 169.59999f * (i % 2), gapY - 72.4f * (i / 2));
                int state = dic.ContainsKey(t.ChanelId) ? dic[t.ChanelId]: 1;
                t.UpdateArea(mChatChannelAreaTemplateList[i].channel_local, state);
            }

            // Content height is the last item's distance below the origin plus its own height,
            // passed on so the container grows to fit the scrollable list.
            AreaItem comp = AreaItemListAll[AreaItemListAll.Count - 1];
            AdjustContainerSize(-comp.transform.localPosition.y + comp.GetComponent<UISprite>().height);
           
        }

        /// <summary>
        /// One clickable area entry showing a name plus a state icon, text and colour; Show must
        /// run before UpdateArea because Show creates the label references.
        /// </summary>
        class AreaItem : MonoBehaviour
        {
            /// <summary>
            /// IconString, DescString and ColorArray are parallel tables indexed by state minus 1,
            /// so state must be 1 to 4.
            /// </summary>
            static string[] IconString = new string[] {
                                                    "icon_baoman",
                                                    "icon_huobao",
                                                    "icon_renao",
                                                    "icon_kongxian",
                                            };

            static string[] DescString = new string[] {
                                                        "爆满",
                                                        "火爆",
                                                        "热闹",
                                                        "空闲",
                                                };

        	static Color32[] ColorArray = new Color32[]
        	{
                    new Color32(247, 74, 74, 255),
                    new Color32(255, 143, 43, 255),
                    new Color32(1, 179, 9, 255),
                    new Color32(12, 138, 197, 255),
            };

            UILabel mAreaLabel;
            UILabel mStateLAbel;
            UISprite mStateSp;
            /// <summary>
            /// The area sub-channel id sent in request 15007 and saved to the recent list when this
            /// item is clicked.
            /// </summary>
            public int ChanelId { get; set; }

            private bool mInitDone = false;
            private void InitComponents()
            {
                if (mInitDone) return;
                mInitDone = true;
                mAreaLabel = GameUITools.FindChild<UILabel>(gameObject, "area");
                mStateLAbel = GameUITools.FindChild<UILabel>(gameObject, "state");
                mStateSp = GameUITools.FindChild<UISprite>(gameObject, "sp");
                // Added so dragging on an item scrolls the surrounding scroll view instead of
                // being swallowed by the item.
                NGUITools.AddMissingComponent<UIDragScrollView>(gameObject);
                GetComponent<UISprite>().depth = 1;
            }

            public void Show(bool isShow = true)
            {
                if (isShow)
                {
                    gameObject.SetActive(true);
                    InitComponents();
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }

            public void UpdateArea(string name, int state)
            {
                mAreaLabel.text = name;
                mStateSp.spriteName = IconString[state - 1];
                mStateLAbel.text = DescString[state - 1];
                mStateLAbel.color = ColorArray[state - 1];
            }
        }
    }
}
