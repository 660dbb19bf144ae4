/*
 * Runs the battle-start message. On Awake it hides the main page and floor toolbars, resets touch
 * input, records the player's experience and level in PanelResultEx, and starts an effect. When
 * the object is destroyed it builds the battle UI: it picks the hero list by game type, sets the
 * venture wave and top panel, binds each hero's user skill to a slot, and records the attack
 * floor. The callback given to SetDelegate runs last, after that UI is in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameStartMessage : MonoBehaviour
{
    public enum TYPE
    {
        VENTURE,
        ATTACK,
        REVENGE

    }

    public delegate void OnMessageEnd();

    /// <summary>
    /// Called at the very end of OnDestroy; stays null when no callback was set.
    /// </summary>
    OnMessageEnd _MessageEndDelegate = null;

    public void SetDelegate(OnMessageEnd _delegate)
    {
        // A null argument clears the callback; otherwise a new OnMessageEnd is created that
        // invokes the given delegate.
        _MessageEndDelegate = _delegate == null ? null : new OnMessageEnd(_delegate);        
    }

    void OnDestroy()
    {
        UIMng.SELF.PanelBattleTopUI.InitFightMenu();
        List<CHero> pHeroList = null;

        // Outside ATTACK the skill slots come from the heroes summoned on stair 3; in ATTACK they
        // come from the base floor heroes.
        if (GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK)
        {
            pHeroList = Floor.GetFloorByStair(3).GetSummonHero();
        }
        else
        {
            pHeroList = Floor.MyBaseFloorHeros;
        }

        if (GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK)
        {
            UIMng.SELF.ShowVentureWave();
        }
        else
        {
            UIMng.SELF.HideVentureWave();
        }

        // Top panel mode 1 is used for ATTACK and mode 2 for every other type; during an endless
        // venture the panel is not shown here.
        if (EndlessVenture.GetInstance().IsEndlessVenture() == false)
        {
            if (GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)
            {
                UIMng.SELF.ShowPanelBattleTop(1);
            }
            else
            {
                UIMng.SELF.ShowPanelBattleTop(2);
            }
        }

        // Slots follow list order, so hero 0 fills skill slot 0, hero 1 fills slot 1, and so on.
        for (int i = 0; i < pHeroList.Count; i++)
        {
            UIMng.SELF.UserSkillPanelUI.SetUserSkill(i, pHeroList[i].gameObject, pHeroList[i].GetHeroData().iUserSkillID);
        }

        UIMng.SELF.UserSkillPanelUI.ShowUserSkill(true);

        // The attack floor is counted above the base floors: a top floor index of 7 with 3 base
        // floors gives 4.
        Floor.AttackFloor = Floor.GetTopFloor().GetFloorIndex() - Floor.BASE_FLOOR_COUNT;

        if (_MessageEndDelegate != null)
        {
            _MessageEndDelegate();
        }
    }

    void Awake()
    {        
        Floor.GetFloorByStair(Floor.BASE_FLOOR_COUNT).ShowUserSkill(false);
        UIMng.SELF.ShowMainPage(false);
        TouchMng.GetInstance().Reset();
        Floor.showFloorsToolbar(false);

        // Read here, before the battle starts, so PanelResultEx holds the pre-battle experience,
        // next-level requirement and level.
        PanelResultEx.m_CurrentExp = PlayerData.CURRENTPLAYER.Exp;
        PanelResultEx.m_CurrentMaxExp = PlayerData.CURRENTPLAYER.GetPlayerNextExp();
        PanelResultEx.m_CurrentLv = PlayerData.CURRENTPLAYER.Level;

		StartCoroutine( ShowAnimate() );
    }

	IEnumerator ShowAnimate ()
	{
		ObjectMng.GetInstance().CreateSfx( 100017, Vector3.zero );

		yield return null;
	}

}
