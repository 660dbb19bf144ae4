/*
 * Game-speed button with steps 1 to 4 that map to Time.timeScale 1.0, 1.3, 1.6 and 2.0. Show
 * restores the step saved in PlayerPrefs for the current server and user, NextFrequenceTime
 * advances it up to a cap set by VIP status and player level, and both routes apply the speed,
 * update the button sprite and, for NextFrequenceTime, log and save the step.
 */
using UnityEngine;
using Assets.Scripts;


public class FrequenceButton : GeneralBehaviour {
    /// <summary>
    /// Current speed step; kept as a float because it is saved with PlayerPrefs.SetFloat.
    /// </summary>
    float fFrequenceTime = 1f;

	public void Show(bool bShow)
    {
        gameObject.SetActive(bShow);


        if(bShow)
        {
            // The key mixes server name and user ID so each account keeps its own step; with no
            // saved key the current step and time scale are left as they are.
            string key = StringMng.GetInstance().SumString(ServerMng.SELF.ServerName, "_", PlayerData.CURRENTPLAYER.UserID, "Frequence");
            if(PlayerPrefs.HasKey(key))
            {
                fFrequenceTime = PlayerPrefs.GetFloat(key);
                SetSpeed(fFrequenceTime);
                SetImage();
            }
        }
        
    }

    public void ResetFrequenceTime()
    {
        fFrequenceTime = 1f;
        Time.timeScale = fFrequenceTime;
        SetImage();
     }

    void SetSpeed(float fFrequenceTime)
    {
        // The cast truncates, and a value outside 1 to 4 matches no case and leaves Time.timeScale
        // unchanged.
        switch ((int)fFrequenceTime)
        {
            case 1:
                Time.timeScale = 1.0f;
                break;
            case 2:
                Time.timeScale = 1.3f;
                break;
            case 3:
                Time.timeScale = 1.6f;
                break;
            case 4:
                Time.timeScale = 2f;
                break;
        }
    }
    void NextFrequenceTime()
    {
        fFrequenceTime ++;
        float maxFrequenceTime = 4f;
        // Cap: any VIP level allows 4, otherwise level 15 or more allows 3, level 5 or more allows
        // 2, and below that only 1.
        if(VipMng.GetInstance().GetVIPLevel() > 0)
        {
            maxFrequenceTime = 4f;
        }
        else if(PlayerData.CURRENTPLAYER.Level >= 15)
        {
            maxFrequenceTime = 3f;
        }
        else if (PlayerData.CURRENTPLAYER.Level >= 5)
        {
            maxFrequenceTime = 2f;
        }
        else
        {
            maxFrequenceTime = 1f;
        }
        
        // Example: a non-VIP level 10 player at step 2 presses, the step becomes 3, exceeds the
        // cap of 2, shows the level-15 hint and wraps to 1.
        if(fFrequenceTime > maxFrequenceTime)
        {
            if(maxFrequenceTime == 1)
            {
                UIMng.SELF.PanelPopupTextUI.SetPopupText(StringMng.GetInstance().Get(2098, "5", "2"));
            }
            else if(maxFrequenceTime == 2)
            {
                UIMng.SELF.PanelPopupTextUI.SetPopupText(StringMng.GetInstance().Get(2098, "15", "3"));
            }
            else if(maxFrequenceTime == 3)
            {
                UIMng.SELF.PanelPopupTextUI.SetPopupText(StringMng.GetInstance().Get(6026));
            }
            fFrequenceTime = 1;
        }

        // The battle log receives the new step as an int after any wrap.
        OperationLog.battleInfo.UpdateSpeed(Util.GetInstance().FloatToInt(fFrequenceTime));

        SetSpeed(fFrequenceTime);
        SetImage();
        string key = StringMng.GetInstance().SumString(ServerMng.SELF.ServerName, "_", PlayerData.CURRENTPLAYER.UserID, "Frequence");
        PlayerPrefs.SetFloat(key, fFrequenceTime);
        
    }
    void SetImage()
    {
        UISlicedSprite uiSlice = transform.FindChild("Background").GetComponent<UISlicedSprite>();
        switch ((int)fFrequenceTime)
        {
            case 1:
                uiSlice.spriteName = "Frequence1x";
                break;
            case 2:
                uiSlice.spriteName = "Frequence2x";
                break;
            case 3:
                uiSlice.spriteName = "Frequence3x";
                break;
            case 4:
            // Any other value falls through to the 4x sprite, unlike SetSpeed which ignores it.
            default:
                uiSlice.spriteName = "Frequence4x";
                break;
        }
    }

}
