/*
 * Fills a skill detail panel with an icon sprite, plus a skill name and a level-specific
 * description looked up by skill ID, along with a current/max level label. Closing is passed to
 * UIMng.
 */
using UnityEngine;

public class PanelUserSkillInfo : MonoBehaviour {
	// Use this for initialization
	void Awake () {
        // Points the close button's message at this GameObject, where HideUserSkillInfo forwards
        // the close to UIMng.
        transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;
    }

    public void Init(string skillImage, int skillID, int skillLv, int skMaxLv)
    {
        transform.FindChild("Skill").FindChild("SkillImage").GetComponent<UISprite>().spriteName = skillImage;
        transform.FindChild("Panel_Info").FindChild("Label_SkillName").GetComponent<UILabel>().text = SkillTable.GetInstance().GetSkillName(skillID);
        transform.FindChild("Panel_Info").FindChild("Label_Lv").GetComponent<UILabel>().text = StringMng.GetInstance().SumString("Lv", skillLv.ToString(), "/", skMaxLv);
        // The description depends on both the skill ID and the current level.
        transform.FindChild("Panel_Description").FindChild("Label_Description").GetComponent<UILabel>().text = SkillTable.GetInstance().GetSkillDesc(skillID,skillLv);
    }

    void HideUserSkillInfo()
    {
        UIMng.SELF.HideUserSkillInfo();
    }
}
