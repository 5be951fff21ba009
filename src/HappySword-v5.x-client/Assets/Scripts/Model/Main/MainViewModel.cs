/*
 * Holds main-view state for chests, cups and rewards, and runs a staged sequence that plays the
 * level-up reward steps one after another. The private awardSettledStage setter acts on each new
 * value, so advancing through closeCurrentAwardSettledStage both moves the stage and runs it. Some
 * stages advance themselves at once, while others wait for the next call. The chest and cup stages
 * poll on a timer and dispatch animation events until a panel sets its static lock flag.
 */
using Kernel;
using System;
using System.Collections.Generic;
using Interface.Base;
using UnityEngine;
using pb;

public class MainViewModel : EventDispatcher ,IModel {
    /// <summary>
    /// 获得宝箱时需要加成的数据
    /// </summary>
    public Dictionary<int, long> chestDropBagItems;

    /// <summary>
    /// 奖励提示展示的队列
    /// </summary>
    public List<award_info> chestAwardList
    {
        get { return _chestAwardList; }
        set { _chestAwardList = value; }
    }
    private List<award_info> _chestAwardList;

    private Queue<treasure_box>  _newAddedChest;
    public Queue<treasure_box> newAddedChest{
        get{
            if (_newAddedChest == null)_newAddedChest = new Queue<treasure_box>();
            return _newAddedChest;
        }
    }
    public void clearAddedChest() {
        if (_newAddedChest == null) return;
        _newAddedChest.Clear();
    }

	#region flow control
    /// <summary>
    /// Every assignment, including the += 1 inside the switch, runs toNextAwardSettledStage
    /// immediately, so a stage handler can re-enter the switch for the next stage.
    /// </summary>
    private int awardSettledStage{
        get{ return _awardSettledStage; }
        set{ 
			_awardSettledStage = value; 
			toNextAwardSettledStage(); 
		}
    }
	
	public Vector3 buttonClickedPosition
    {
        get { return _buttonClickedPosition; }
        set { _buttonClickedPosition = value; }
    }

	/// <summary>
	/// 获得角色升级奖励之后的下一步动画逻辑
	/// </summary>
	private void toNextAwardSettledStage(){
		// Trace from 0: closeCurrentAwardSettledStage sets 1, and case 1 marks settling and sets
		// 2. Case 2 shows the level-up panel and stops. Later calls set 3 (chest polling) and 4
		// (cup polling). The call after that sets 5, which dispatches the chest update and sets 6,
		// and 6 resets the stage to 0.
		switch (awardSettledStage) {
		case 1:
			isSettlingAward			= true;
			awardSettledStage		+= 1;
			
			break;
			
			// 4、播放升级提示
		case 2:
			levelUpPanel.instance.quickInjectMainViewModel( this );
			levelUpPanel.instance.showLevelUpInfo();
			break;
			
			// 5、播放宝盒动画
		case 3:
			MainViewTopRightChestPanel.animLock = false;
			// Until something sets animLock true, each 0.2 s tick dispatches the chest animation
			// event again; the first tick after that clears the lock and deletes the timer task by
			// its id.
			waitForChestAnimHandled(
				(object integer) => {
					if( !MainViewTopRightChestPanel.animLock ){
						this.DispatchEvent( new CustomEvent(MainViewModelEvent.EVENT_PLAY_GAIN_CHEST_ANIM) );
					} else{
						MainViewTopRightChestPanel.animLock = false;
						TimerUtils.ins.DelTask( (int) integer );
					}
                }
            );
			break;

		case 4:
			MainViewTopRightChestPanel.cupAnimLock = false;
			waitForChestAnimHandled(
				(object integer) => {
					if( !MainViewTopRightChestPanel.cupAnimLock ){
						this.DispatchEvent( new CustomEvent(MainViewModelEvent.EVENT_PLAY_GAIN_CUP_ANIM, newAddedCupNum) );
					} else{
						MainViewTopRightChestPanel.cupAnimLock = false;
						TimerUtils.ins.DelTask( (int) integer );
					}
                }
            );
			break;
		case 5:
			this.DispatchEvent( new CustomEvent(MainViewModelEvent.EVENT_UPDATE_CHEST_STATE) );		
			awardSettledStage += 1;
			break;
		// x、重设升级奖励动画锁定标志
		case 6:
			resetAwardSettledStage();
			break;
		default :
			resetAwardSettledStage();
			break;
		}
	}

	/// <summary>
	/// 处理目前正在披阅的结算阶段
	/// </summary>
    public void closeCurrentAwardSettledStage() {
        awardSettledStage += 1;
    }

	/// <summary>
	/// 重设结算物品的处理
	/// </summary>
	public void resetAwardSettledStage(){
		// Writes the backing field rather than the property so that no stage handler runs; going
		// through the setter would reach the default case, which calls this method again without
		// end.
		_awardSettledStage	= 0;
		isSettlingAward		= false;
	}

	public bool isOpen
	{
		get {
			return _isOpen;
		}
		set {
			// Fires the change event on every assignment, even when the value is unchanged.
			_isOpen = value;
			DispatchEvent( new CustomEvent(MainViewModelEvent.EVENT_OPEN_FLAG_CHANGE) );
		}
	}
	
	/// <summary>
	/// 等待宝箱动画处理反馈
	/// </summary>
	/// <param name="callback">任务完成后的回调</param>
	private void waitForChestAnimHandled( Action<object> callback ){
		object integer = 0;
        // The lambda captures the variable, not its value, so when a tick runs it holds the id
        // that AddTask returned, and the callbacks use that id to delete the task.
        integer = TimerUtils.ins.AddTask( 0.2f, () => callback(integer), -1 ); 
    }

	

    public List<user_info> chestDropItems = new List<user_info>();
    public List<long> chestDropItemNumDelta = new List<long>();

	public bool isOpeningChest = false;				// 宝箱是否是在开启状态
	public int preCupNum = -1;						// 杯子数量临时变量
	public int newAddedCupNum = 0;					// 胜利宝箱奖杯动画数
    #endregion

	public bool isSettlingAward			= false;	// APP是否处于升级结算状态 当此状态为true时，通知界面进行回馈
    private int _awardSettledStage = 0;
	private Vector3 _buttonClickedPosition;	

    
    public bool _isOpen;        // 界面投放后宝箱动画状态
    
    public TreasureBoxtemplate LastGetBoxTemplate { get; set; }
	
	// 界面
	public bool IsShowingMainView {get;set;}

	// 宝箱列表
	public List<treasure_box> treasureBoxList {get;set;}

    /// <summary>
    /// Returns the first box of that type, or null if there is none; treasureBoxList must be
    /// assigned first, since foreach over null throws.
    /// </summary>
    public treasure_box getTreasureBoxWithType(int type) {
        foreach (treasure_box item in treasureBoxList) {
			if(item.box_type == type)
            {
                return item;
            }
        }
        return null;
    }

	/// <summary>
	/// 检察宝箱槽是否满了
	/// </summary>
	/// <returns>The chest slot full.</returns>
	public bool areChestSlotFull(){
		// A null list counts as zero boxes, so the result is false; the slots count as full at
		// three or more boxes with box_type 3.
		int count = 0;
		if (treasureBoxList != null) {
			foreach (treasure_box item in treasureBoxList) {
				if (item.box_type == 3)
					count++;
			}
		}
		return count >= 3;
	}
	#region IModel 成员
	
	public void Reset() {
		// 回到主界面, 关闭Main界面
		this.DispatchEvent(new CustomEvent("eventShowMainView", false));
	}
	
	// 插件ID
	public int Id
	{
		get { return 15; }
	}
	#endregion 	
}
