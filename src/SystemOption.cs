/*
 * Keeps audio and display options in static fields so any code can read them, restores them from
 * PlayerPrefs when the component starts, and writes them back on Save. Start only overrides a
 * field whose key already exists, so a first run keeps the defaults declared on the fields. Save
 * stores the booleans as 1 or 0, which Start reads back as nonzero for true. The key strings in
 * both methods must stay identical.
 */
using UnityEngine;

public class SystemOption : MonoBehaviour
{

    /// <summary>
    /// Defaults used until Start finds a saved value. Because they are static, the values outlive
    /// any single SystemOption instance.
    /// </summary>
    public static float fMusicVolume = 0.5f;
    public static float fSoundVolume = 0.7f;

    public static bool IsShowSFX = true;

    public static bool IsShowGearExpBar = true;
    public static bool IsShowDamage = true;

    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.HasKey("TOO_MusicVolume"))
        {
            fMusicVolume = PlayerPrefs.GetFloat("TOO_MusicVolume");
        }

        if (PlayerPrefs.HasKey("TOO_EffectVolume"))
        {
            fSoundVolume = PlayerPrefs.GetFloat("TOO_EffectVolume");
        }

        if (PlayerPrefs.HasKey("TOO_ShowSFX"))
        {
            int nVal = PlayerPrefs.GetInt("TOO_ShowSFX");
            if (nVal != 0)
            {
                IsShowSFX = true;
            }
            else
            {
                IsShowSFX = false;
            }
        }

        if (PlayerPrefs.HasKey("TOO_ShowGearExpBar"))
        {
            int nVal = PlayerPrefs.GetInt("TOO_ShowGearExpBar");
            if (nVal != 0)
            {
                IsShowGearExpBar = true;
            }
            else
            {
                IsShowGearExpBar = false;
            }
        }

        if (PlayerPrefs.HasKey("TOO_ShowDamage"))
        {
            int nVal = PlayerPrefs.GetInt("TOO_ShowDamage");
            if (nVal != 0)
            {
                IsShowDamage = true;
            }
            else
            {
                IsShowDamage = false;
            }
        }
    }

    /// <summary>
    /// Pushes only the gear experience bar flag to the object manager; the volume, SFX and damage
    /// flags are not applied here.
    /// </summary>
    static public void Apply()
    {
        ObjectMng.GetInstance().GearExpBarActive(IsShowGearExpBar);
    }

    static public void Save()
    {
        PlayerPrefs.SetFloat("TOO_MusicVolume", fMusicVolume);
        PlayerPrefs.SetFloat("TOO_EffectVolume", fSoundVolume);
        if (IsShowSFX)
        {
            PlayerPrefs.SetInt("TOO_ShowSFX", 1);
        }
        else
        {
            PlayerPrefs.SetInt("TOO_ShowSFX", 0);
        }

        if (IsShowGearExpBar)
        {
            PlayerPrefs.SetInt("TOO_ShowGearExpBar", 1);
        }
        else
        {
            PlayerPrefs.SetInt("TOO_ShowGearExpBar", 0);
        }

        if (IsShowDamage)
        {
            PlayerPrefs.SetInt("TOO_ShowDamage", 1);
        }
        else
        {
            PlayerPrefs.SetInt("TOO_ShowDamage", 0);
        }

        // Writes the preferences to disk immediately instead of waiting for the application to
        // quit.
        PlayerPrefs.Save();
    }
}
