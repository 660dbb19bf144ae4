using System.Collections.Generic;

namespace DataTable
{
	/// <summary>
	/// The tutorial steps in the order they run: the step number the server keeps, the player level
	/// that opens the step, the text of its start dialog (TutorialStart) and the UI it shows. Step
	/// numbers between the listed ones do not exist; a step that is not listed goes on to the next
	/// listed one.
	/// </summary>
	public class TutorialTable
	{
		public class TutorialRow
		{
			public int iStep;
			public int iLevel;
			public int iStartString;
			public string strPrefab;
			public int iVentureNum;     // the venture tutorials only: which venture they lead to

			public TutorialRow(NewTutorialMng.TUTORIAL_STEP step, int level, string prefab, int ventureNum)
			{
				iStep = (int)step;
				iLevel = level;
				// Start texts run from 100000 on by step number.
				iStartString = 100000 + iStep;
				strPrefab = prefab;
				iVentureNum = ventureNum;
			}
		}

		static TutorialTable instance = null;

		List<TutorialRow> m_Rows = new List<TutorialRow>();

		public static TutorialTable GetInstance()
		{
			if (instance == null)
				instance = new TutorialTable();
			return instance;
		}

		TutorialTable()
		{
			ConstValueTable levels = ConstValueTable.GetInstance();
			// The first steps run one after another at level 1; the rest wait for the level that
			// opens their feature.
			Add(NewTutorialMng.TUTORIAL_STEP.STORY, 1, UIMng.PANEL_INTRO);
			Add(NewTutorialMng.TUTORIAL_STEP.ADD_GEAR, 1, UIMng.ADD_GEAR_TUTORIAL);
			Add(NewTutorialMng.TUTORIAL_STEP.HERO_SUMMON, 1, UIMng.HERO_SUMMON_TUTORIAL);
			Add(NewTutorialMng.TUTORIAL_STEP.VENTURE, levels.GetVentureLevel(), UIMng.VENTURE_TUTORIAL, 0);
			Add(NewTutorialMng.TUTORIAL_STEP.GEAR_LEVEL, levels.GetGearLvUpLevel(), UIMng.GEAR_LEVEL_TUTORIAL);
			Add(NewTutorialMng.TUTORIAL_STEP.USE_PLAYERSKILL, levels.GetVentureLevel(), UIMng.PLAYER_SKILL_TUTORIAL);
			Add(NewTutorialMng.TUTORIAL_STEP.HERO_GROW, levels.GetHeroLvUpLevel(), UIMng.HERO_GROW_TUTORIAL);
			Add(NewTutorialMng.TUTORIAL_STEP.HERO_GACHA, 1, UIMng.HERO_GACHA_TUTORIAL);
			Add(NewTutorialMng.TUTORIAL_STEP.ADD_FLOOR, 1, UIMng.ADD_FLOOR_TUTORIAL);
			Add(NewTutorialMng.TUTORIAL_STEP.VENTURE_2, 2, UIMng.VENTURE_TUTORIAL, 1);
			Add(NewTutorialMng.TUTORIAL_STEP.VENTURE_3, 3, UIMng.VENTURE_TUTORIAL, 2);
			Add(NewTutorialMng.TUTORIAL_STEP.VENTURE_4, 4, UIMng.VENTURE_TUTORIAL, 3);
			Add(NewTutorialMng.TUTORIAL_STEP.INVADE_PVE, levels.GetInvadePveLV(), UIMng.INVADE_PVE_TUTORAIL);
			Add(NewTutorialMng.TUTORIAL_STEP.HERO_ENCHANT, levels.GetEnchantLevel(), UIMng.HERO_ENCHANT_TUTORIAL);
			Add(NewTutorialMng.TUTORIAL_STEP.HERO_SKILL_LEVEL, levels.GetHeroSkillOpenLevel(), UIMng.HERO_SKILL_LEVEL_TUTORIAL);
			Add(NewTutorialMng.TUTORIAL_STEP.HERO_EVOL, levels.GetEvolutionLevel(), UIMng.HERO_EVOL_TUTORIAL);
			Add(NewTutorialMng.TUTORIAL_STEP.ENDLESS, levels.GetEndlessLevel(), UIMng.ENDLESS_TUTORIAL);
		}

		void Add(NewTutorialMng.TUTORIAL_STEP step, int level, string prefab, int ventureNum = 0)
		{
			m_Rows.Add(new TutorialRow(step, level, prefab, ventureNum));
		}

		/// <summary>
		/// The first step at or after the given number; null past the last one.
		/// </summary>
		public TutorialRow GetRow(int step)
		{
			foreach (TutorialRow row in m_Rows)
			{
				if (row.iStep >= step)
					return row;
			}
			return null;
		}
	}
}
