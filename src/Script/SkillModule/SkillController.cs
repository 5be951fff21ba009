/*
 * Drives the skill screen. Model events open or close the view; opening sends request 12300 and
 * loads the view if needed. Socket replies 12300, 12301 and 12302 update skill info, upgrade
 * results and equip results. The view is shown only once it exists and a type-1 reply to 12300 has
 * arrived, whichever comes last. InjectModel must run before OnInit and Dispose, which both use
 * the model.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Interface.Base;
using pb;
using SkillModule;
using SystemOpenModule;

public class SkillController : BaseSocketHandler, IController, IModelInjection, IDisposable, IManagerInjection
{
	private SkillModel m_model;
	private SkillView mSkillView = null;
	/// <summary>
	/// Set while an open is pending; cleared once the view is shown.
	/// </summary>
	private bool mIsOpenQuest = false;
	/// <summary>
	/// Set when a type-1 12300 reply arrives; reset by each new open.
	/// </summary>
	private bool mIsOpenResponse = false;
	private IEvent mOpenEvt = null;
	public int ModelId
	{
		get
		{
			return 23;
		}
	}
		
	public int[] OtherModelId
	{
		get
		{
			return new int[0];
		}
	}
		
	public void InjectModel(IModel modelI)
	{
		m_model = modelI as SkillModel;
	}

	public void InjectOtherModels(List<IModel> modelsI)
	{
	}

	public override void Dispose()
	{
		m_model.RemoveEventListener("EVENT_OPEN_SKILL_VIEW", OnOpenView);
		m_model.RemoveEventListener("EVENT_CLOSE_SKILL_VIEW", OnCloseView);
		base.Dispose ();
	}

	public override void OnInit()
	{
		m_model.AddEventListener("EVENT_OPEN_SKILL_VIEW", OnOpenView);
		m_model.AddEventListener("EVENT_CLOSE_SKILL_VIEW", OnCloseView);

		
		RegistSocketHandler<sc_12300>(sc=>
		{
			handleSocket12300(sc);
		});
		
		RegistSocketHandler<sc_12301>(sc=>
		{
			handleSocket12301(sc);
		});

		RegistSocketHandler<sc_12302>(sc=>
		{
			handleSocket12302(sc);
		});
	}

	public SkillController()
	{
	}

	private void OnOpenView(IEvent evt)
	{
		if ( !SystemOpenModel.IsSystemOpenedWithTip(SystemOpenID.Skill) )
			return;
		
		mOpenEvt = evt;
		// Both flags are set before sending, so the reply and the view load can finish in either
		// order.
		mIsOpenQuest = true;
		mIsOpenResponse = false;

		cs_12300 req = new cs_12300();
		manager.socketManager.Send(12300, req);
		if (mSkillView == null)
		{
			ViewUtils.LoadView("SkillView", "SkillViewAtlas|BagViewAtlas", (GameObject go) =>
			{
				OpenViewResult(go, evt);
			},false,true );
		}
		else
		{
			OpenViewResult(null, evt);
		}
	}

	private void OpenViewResult(GameObject go = null, IEvent evt = null)
	{
		if (m_model == null)
			return;
		
		if (mSkillView == null)
		{
			mSkillView = go.AddMissingComponent<SkillView>();
		}

		// If the reply came first, the view is shown now; otherwise handleSocket12300 shows it
		// when the reply arrives.
		if ( mIsOpenResponse )
		{
			mIsOpenQuest = false;
			mSkillView.Show(true, evt);
		}
	}

	private void OnCloseView(IEvent evt)
	{
		if (mSkillView != null)
		{
			mSkillView.Show(false);
		}
	}
	
	public static void ShowSocketErrorMsg (int result)
	{
		// Only code 1 shows a message; codes 2 to 9 and any other code show nothing.
		switch (result)
		{
		case 2:
		case 3:
		case 4:
		case 5:
		case 6:
		case 7:
		case 8:
		case 9:
			break;
		case 1://物品找不到
			GameUITools.ShowMsg("物品找不到");
			break;
		}
	}
		
	private void handleSocket12300(sc_12300 sc)
	{
		m_model.UpdateSkillInfo(sc);
		// Every 12300 reply updates the model, but only type 1 counts as the answer to an open
		// request.
		if( sc.type == 1 )
		{
			mIsOpenResponse = true;
			if ( mIsOpenQuest && mSkillView != null )
			{
				mIsOpenQuest = false;
				mSkillView.Show(true, mOpenEvt);
			}
		}
	}
		
	private void handleSocket12301(sc_12301 sc)
	{
		int ret = sc.ret;
		switch (ret)
		{
		case 0:
			{
				m_model.UpdateOldSkill(sc.old_skill_id);
				mSkillView.OpenUpgradeSuccessPanel(sc.old_skill_id);
				mSkillView.UpdateUpgradeResult(true);
				break;
			}
		default:
			{
				ShowErrorMsg(sc.ret);
			}
			break;
		}
	}
	
	private void handleSocket12302(sc_12302 sc)
	{
		int ret = sc.ret;
		switch (ret)
		{
		case 0:
			{
				// is_equip tells equipping from unequipping; only equipping plays the icon
				// animation.
				if(sc.is_equip)
				{
					GameUITools.ShowMsg("携带成功");
					mSkillView.StartCurveEquipeIcon();
				}
				else
				{
					GameUITools.ShowMsg("卸下成功");
				}
				mSkillView.UpdateUpgradeResult(false);
				break;
			}
		default:
			{
				ShowErrorMsg(sc.ret);
			}
			break;
		}

	}
		
	/// <summary>
	/// Maps codes 1 to 9 to messages; any other code shows nothing.
	/// </summary>
	private void ShowErrorMsg(int ret)
	{
		switch (ret)
		{
		case 1:
			{
				GameUITools.ShowMsg("技能没有开启");
				break;
			}
		case 2:
			{
				GameUITools.ShowMsg("技能槽满了");
				break;
			}
		case 3:
			{
				GameUITools.ShowMsg("技能槽已经被占据");
				break;
			}
		case 4:
			{
				GameUITools.ShowMsg("技能已经被装备");
				break;
			}
		case 5:
			{
				GameUITools.ShowMsg("技能没有配置");
				break;
			}
		case 6:
			{
				GameUITools.ShowMsg("花销不够");
				break;
			}
		case 7:
			{
				GameUITools.ShowMsg("已经升到最高等级了");
				break;
			}
		case 8:
			{
				GameUITools.ShowMsg("金币不够");
				break;
			}
		case 9:
			{
				GameUITools.ShowMsg("系统没有开");
				break;
			}
		}
	}
}
