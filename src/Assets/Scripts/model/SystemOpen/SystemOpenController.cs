/*
 * Routes requests to open a game system to the model that owns its view, and forwards system-open
 * and red-point messages from the server to SystemOpenModel. InjectManager subscribes this handler
 * to socket commands 10500, 10501 and 10510. handleSocketMsg passes each of these messages to the
 * model, and also hands 10510 red-point lists to SetRedPointDic. An open request arrives as
 * EVENT_OPEN_SYSTEM_BY_ID carrying a list whose first item is a SystemOpenID and whose remaining
 * items are parameters. OpenSystemDirectly looks that ID up in a table built by InjectOtherModels
 * and dispatches the mapped event on the mapped model. Red-point changes are re-raised as
 * per-system update events on SystemOpenModel.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SystemOpenModule
{
    public class SystemOpenController : Interface.Base.IController, Interface.Base.ISocketHandler
    {
        #region Inject models
        /// <summary>
        /// Filled by InjectModel. Every other model field in this region is filled by
        /// InjectOtherModels.
        /// </summary>
        private SystemOpenModel m_systemOpenModel;
        private SceneModel m_sceneModel;
        private BagModel m_bagModel;
        private SystemModel m_systemModel;
        private MainViewModel m_mainViewModel;
        private SmithyModel mSmithyModel;
        private ClothModel mClothModel;
        private CupContestModel mCupContestModel;
        private SkillModel mSkillModel;
        private MainViewModel mMainViewModel;
        #endregion

        #region Opening system
        private PathInfo m_pathInfo;
        /// <summary>
        /// Hold the ID and parameters of the most recent open request. Each OnOpenSystemByID call
        /// overwrites them.
        /// </summary>
        private SystemOpenID m_systemOpenID;
        private List<object> m_paramList;

        /// <summary>
        /// Maps each openable system to the model that dispatches its open event and to the event
        /// it dispatches. The table is built in InjectOtherModels, so open requests must come after
        /// that call.
        /// </summary>
        private Dictionary<SystemOpenID, KeyValuePair<EventDispatcher, Interface.Base.IEvent>> m_systemOpenIDToModelAndEvent;
        #endregion

        #region interface implementations

        public void InjectManager(Interface.Base.IManager managerI)
        {
            Manager manager = managerI as Manager;
            manager.socketManager.RegisterListener(10500, this);
            manager.socketManager.RegisterListener(10501, this);
            manager.socketManager.RegisterListener(10510, this);
        }

        public int ModelId
        {
            get { return (int)ModelID.SystemOpen; }
        }

        public void InjectModel(Interface.Base.IModel m)
        {
            this.m_systemOpenModel = m as SystemOpenModel;
            // Listeners are attached as soon as the model arrives. Events raised before this call
            // are not seen.
            this.m_systemOpenModel.AddEventListener("EVENT_OPEN_SYSTEM_BY_ID", OnOpenSystemByID);
            this.m_systemOpenModel.AddEventListener("EVENT_SYSTEM_REDPOINT_STATE_CHANGE", OnRedPointStateChange);
        }

        public int[] OtherModelId
        {
            get
            {
                // The order of this array sets each model's index in the list given to
                // InjectOtherModels. Entries 3 and 8 are the same ID, so both MainViewModel fields
                // are filled from it.
                return new int[] { (int)ModelID.Scene
                    , (int)ModelID.Bag
                    , (int)ModelID.System
                    , (int)ModelID.Main
                    , (int)ModelID.Smithy
                    , (int)ModelID.Cloth
                    , (int)ModelID.CupContest
                    , (int)ModelID.Skill
                    , (int)ModelID.Main
                };
            }
        }

        public void InjectOtherModels(List<Interface.Base.IModel> modelList)
        {
            // Models are read by position, matching the order of OtherModelId. The list must hold
            // at least nine models, and a model of the wrong type at an index leaves that field
            // null.
            this.m_sceneModel = modelList[0] as SceneModel;
            this.m_bagModel = modelList[1] as BagModel;
            this.m_systemModel = modelList[2] as SystemModel;
            this.m_mainViewModel = modelList[3] as MainViewModel;
            this.mSmithyModel = modelList[4] as SmithyModel;
            this.mClothModel = modelList[5] as ClothModel;
            this.mCupContestModel = modelList[6] as CupContestModel;
            this.mSkillModel = modelList[7] as SkillModel;
            this.mMainViewModel = modelList[8] as MainViewModel;

            // Each event is created once here and reused on every open that carries no parameters.
            // Skill and Skiil_Skill both open the skill panel, and Smithy and Smithy_Strength both
            // open the strength panel. Cloth passes null data, while its sub-entries pass 1, 2 or
            // 3.
            m_systemOpenIDToModelAndEvent = new Dictionary<SystemOpenID, KeyValuePair<EventDispatcher, Interface.Base.IEvent>>()
            {
                { SystemOpenID.Skill,new KeyValuePair<EventDispatcher, Interface.Base.IEvent>(this.mSkillModel,new CustomEvent("EVENT_OPEN_SKILL_VIEW",new object[] { SkillView.SkillPanelType.skill }))},
                { SystemOpenID.Skiil_Skill,new KeyValuePair<EventDispatcher, Interface.Base.IEvent>(this.mSkillModel,new CustomEvent("EVENT_OPEN_SKILL_VIEW",new object[] { SkillView.SkillPanelType.skill }))},
                { SystemOpenID.Skill_Prop,new KeyValuePair<EventDispatcher, Interface.Base.IEvent>(this.mSkillModel,new CustomEvent("EVENT_OPEN_SKILL_VIEW",new object[] { SkillView.SkillPanelType.prop }))},
                { SystemOpenID.Bag,new KeyValuePair<EventDispatcher, Interface.Base.IEvent>(this.m_bagModel,new CustomEvent("EVENT_OPEN_BAG_VIEW",null))},
                { SystemOpenID.Smithy,new KeyValuePair<EventDispatcher,global::Interface.Base.IEvent>(this.mSmithyModel,new CustomEvent("EVENT_OPEN_SMITHY_VIEW",new object[] { SmithyView.SmithyPanelType.strength }))},
                { SystemOpenID.Smithy_Strength,new KeyValuePair<EventDispatcher,global::Interface.Base.IEvent>(this.mSmithyModel,new CustomEvent("EVENT_OPEN_SMITHY_VIEW",new object[] { SmithyView.SmithyPanelType.strength }))},
                { SystemOpenID.Smithy_StageUp,new KeyValuePair<EventDispatcher,global::Interface.Base.IEvent>(this.mSmithyModel,new CustomEvent("EVENT_OPEN_SMITHY_VIEW",new object[] { SmithyView.SmithyPanelType.stageUp }))},
                { SystemOpenID.Smithy_Transfer,new KeyValuePair<EventDispatcher,global::Interface.Base.IEvent>(this.mSmithyModel,new CustomEvent("EVENT_OPEN_SMITHY_VIEW",new object[] { SmithyView.SmithyPanelType.transfer }))},
                { SystemOpenID.Cloth,new KeyValuePair<EventDispatcher,global::Interface.Base.IEvent>(this.mClothModel,new CustomEvent("EVENT_OPEN_CLOTH_VIEW",null))},
                { SystemOpenID.Cloth_Strength,new KeyValuePair<EventDispatcher,global::Interface.Base.IEvent>(this.mClothModel,new CustomEvent("EVENT_OPEN_CLOTH_VIEW",new object[] { 1 }))},
                { SystemOpenID.Cloth_StageUp,new KeyValuePair<EventDispatcher,global::Interface.Base.IEvent>(this.mClothModel,new CustomEvent("EVENT_OPEN_CLOTH_VIEW",new object[] { 2 }))},
                { SystemOpenID.Cloth_SoulSam,new KeyValuePair<EventDispatcher,global::Interface.Base.IEvent>(this.mClothModel,new CustomEvent("EVENT_OPEN_CLOTH_VIEW",new object[] { 3 }))},
                {SystemOpenID.CupContest,new KeyValuePair<EventDispatcher,global::Interface.Base.IEvent>(this.mCupContestModel,new CustomEvent("EVENT_OPEN_CUP_CONTEST_VIEW",null))}
            };

        }

        void OnFighting(Interface.Base.IEvent obj)
        {
            m_systemOpenModel.DispatchEvent(new CustomEvent("EVENT_CLOSE_NON_RESIDENT_SYSTEM", null));
        }

        public void handleSocketMsg(int cmdCode, object proto)
        {
            // Each registered command goes to the model first. Only 10510 is also cast to sc_10510
            // here, so its proto must be of that type or the cast throws.
            m_systemOpenModel.OnReceiveSocketMsg(cmdCode, proto);
            if (10510 == cmdCode)
            {
                pb.sc_10510 sc = (pb.sc_10510)proto;
                HandleRedPointProto(sc);
            }
        }

        public void Dispose()
        {
            m_systemOpenModel.RemoveEventListener("EVENT_OPEN_SYSTEM_BY_ID", OnOpenSystemByID);
        }
        #endregion




        private void OnOpenSystemByID(Interface.Base.IEvent evt)
        {
            // eventData must be a List<object> with at least one item. For example, [Smithy, x]
            // sets m_systemOpenID to Smithy and m_paramList to [x], while [Smithy] alone gives an
            // empty list.
            List<object> eventData = evt.eventData as List<object>;
            m_systemOpenID = (SystemOpenID)eventData[0];
            if (eventData.Count > 1)
            {
                m_paramList = new List<object>(eventData.Count - 1);
                for (int i = 1; i < eventData.Count; i++)
                {
                    m_paramList.Add(eventData[i]);
                }
            }
            else
            {
                m_paramList = new List<object>(0);
            }

            OpenSystemDirectly(m_systemOpenID, m_paramList);
        }

        private void OpenSystemDirectly(SystemOpenID soi, List<object> paramList)
        {
            // treasureBox is not in the table, so it is handled first by raising
            // EVENT_SHOW_VIEW_CHEST_VIEW on the main view model. IDs that are neither treasureBox
            // nor in the table do nothing.
            if((SystemOpenID.treasureBox == soi))
            {
                mMainViewModel.DispatchEvent(new CustomEvent("EVENT_SHOW_VIEW_CHEST_VIEW", null));
                return;
            }
            KeyValuePair<EventDispatcher, Interface.Base.IEvent> modelAndEvent;
            if (this.m_systemOpenIDToModelAndEvent.TryGetValue(soi, out modelAndEvent))
            {
                // The prebuilt event is reused only when it carries data and no parameters were
                // given. Otherwise a new event with the same type is sent, with the parameters as
                // its data. So Smithy with [x] replaces the default strength panel argument with
                // x. Bag with no parameters has null stored data, so it is sent as a new event
                // with an empty array.
                if (modelAndEvent.Value != null && modelAndEvent.Value.eventData != null && (paramList == null || paramList.Count <= 0))
                {
                    modelAndEvent.Key.DispatchEvent(modelAndEvent.Value);
                }
                else
                {
                    modelAndEvent.Key.DispatchEvent(new CustomEvent(modelAndEvent.Value.type,paramList.ToArray()));
                }
            }
        }


        private void HandleRedPointProto(pb.sc_10510 sc)
        {
            // Stores the server's list of updated systems in the model.
            m_systemOpenModel.SetRedPointDic(sc.sys_update_list);
        }

        void OnRedPointStateChange(Interface.Base.IEvent e)
        {
            // eventData must be a sys_update. Only sys_id 209, 300 and 204 are forwarded, as
            // skill, smithy and mail update events carrying sub_id. Other IDs are ignored.
            pb.sys_update update = (pb.sys_update)e.eventData;
            switch (update.sys_id)
            {
                case 209:
                    this.m_systemOpenModel.DispatchEvent(new CustomEvent("EVENT_UPDATE_SKILL_STATE", update.sub_id));
                    break;
                case 300:
                    this.m_systemOpenModel.DispatchEvent(new CustomEvent("EVENT_UPDATE_SMITHY_STATE", update.sub_id));
                    break;
                case 204:
                    this.m_systemOpenModel.DispatchEvent(new CustomEvent("EVENT_UPDATE_MAIL_STATE", update.sub_id));
                    break;
                default:
                    break;
            }
        }

    }
}
