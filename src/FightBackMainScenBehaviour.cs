/*
 * Brings the game back from a fight to the main scene. Call SetFightType first, then StartMission,
 * which clears the fight's UI, heroes and monsters and releases effects through ModelMng. When
 * SetProgressEnd runs, ShowMainPage enters the main scene, routes by fight type to the PVP UI or a
 * venture screen, and destroys this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FightBackMainScenBehaviour : LoadingBehaviour
{
	
	/// <summary>
	/// Set by SetFightType; StartMission and ShowMainPage both branch on it, so it must be set
	/// before StartMission.
	/// </summary>
	GAMETYPE.GameType _fightType;
	/// <summary>
	/// ToVenture advances the chapter only when this is true.
	/// </summary>
	bool _fightSuccess;

	public void SetFightType(GAMETYPE.GameType fightType) {
		this._fightType = fightType;
	}
	
	public void StartMission(bool fightSuccess)
	{
		if (_fightType == GAMETYPE.GameType.ATTACK) {
			PanelInvade.m_IsInvasionEnd2 = true;
		}

		Util.CustomLogError ("StartMission============");
		this._fightSuccess = fightSuccess;
        // ClearFightData has no yield, so its clearing steps run right here while the argument is
        // evaluated; the coroutine itself runs only the enumerator from ReleaseSFX.
        StartCoroutine(ClearFightData());
	}

    //清理战斗数据
    public IEnumerator ClearFightData()
    {
		UIMng.SELF.ResetFloorUIs(null);
		UIMng.SELF.ClearMyBaseHeros ();
		ObjectMng.GetInstance().RemoveAllMonster();
		UIMng.SELF.HideVentureWave();
        return ClearRes();
    }
    //清理战斗的资源
    IEnumerator ClearRes()
    {		
		return ModelMng.GetInstance().ReleaseSFX(SetProgress, SetProgressEnd);
    }

	public override void SetProgressEnd()
	{
		base.SetProgressEnd();
		ShowMainPage();
	}

    void ShowMainPage()
    {
		SceneMng.GetInstance().DoEnterMainScene(null);

		ObjectMng.GetInstance().GearLevelUpButton (true);

		if (NewTutorialMng.bRunning && PanelVentureEx.m_NowTab == PanelVentureEx.VENTURE_TAB.VENTURE) {
			VentureLoader.GetInstance ().m_GotoNewVenture = true;
			VentureLoader.GetInstance ().m_NewVentureConfirm = true;
		}

		if (_fightType == GAMETYPE.GameType.ATTACK) {
			// *******争夺战
			ToPvpUI ();
		} else if (_fightType == GAMETYPE.GameType.VENTURE) {
			// *******冒险
			ToVenture();
		}
        // Runs after routing, so each instance handles a single return from a fight.
        Destroy(gameObject);
    }

    void ToPvpUI()
    {
        Util.CustomLogError("----------ToPvpUI");
        SceneMng.GetInstance().OnFightEnterToMainUI();
    }
    void ToVenture()
    {
		// The tutorial case only sets the flags; the tab screens below open only in NORMAL game
		// type, with no tutorial running and no pending level-up.
		if (NewTutorialMng.bRunning && PanelVentureEx.m_NowTab == PanelVentureEx.VENTURE_TAB.VENTURE) {
			VentureLoader.GetInstance ().m_GotoNewVenture = true;
			VentureLoader.GetInstance ().m_NewVentureConfirm = true;
		}
		else if (GameMng.GAME_TYPE == GAMETYPE.GameType.NORMAL && 
			!NewTutorialMng.bRunning && 
			!PlayerData.CURRENTPLAYER.EventStatus.IsLevelUp){
			if(PanelVentureEx.m_NowTab == PanelVentureEx.VENTURE_TAB.SUPERVENTURE){
				GuardUIMng.SELF.ShowSuperVentureUI();
			}
			// 冒险(新版主页)
			else if(PanelVentureEx.m_NowTab == PanelVentureEx.VENTURE_TAB.VENTURE){
				// 冒险起点
				if(VentureLoader.GetInstance().m_GotoNewVenture && this._fightSuccess){
					VentureLoader.GetInstance().m_NewVentureConfirm = true;
					if(VentureLoader.GetInstance().BeforeClear(PanelVentureEx.m_nLastChp)){
						// Only when BeforeClear returns true: the enum value moves up by one, e.g.
						// 3 becomes 4, while MAX stays MAX.
						PanelVentureEx.m_nLastChp = PanelVentureEx.m_nLastChp == VentureLoader.VentureType.MAX ? 
													PanelVentureEx.m_nLastChp : (VentureLoader.VentureType)((int)PanelVentureEx.m_nLastChp + 1);
					}
				}
				GuardUIMng.SELF.ShowVenture();

			} else if(PanelVentureEx.m_NowTab == PanelVentureEx.VENTURE_TAB.ENDLESSVENTURE){
				GuardUIMng.SELF.ShowEndlessGuard();
			}
			
		}
    }
}
