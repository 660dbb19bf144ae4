/*
 * Caches child transforms of the hero and gear panels in Awake. Init then sets three title labels
 * from localized strings by id and makes two animation clips loop, using those cached transforms.
 */
using UnityEngine;

public class PanelFormation : MonoBehaviour 
{
    void Awake()
    {
        mTrans = transform;
        mPanelHero = mTrans.FindChild("PanelHero");
        mPanelGear = mTrans.FindChild("PanelGear");

        mHero1 = mPanelHero.FindChild("Hero1");
        mHero2 = mPanelHero.FindChild("Hero2");

        mGear1 = mPanelGear.FindChild("Gear1");
    }

    public void Init()
    {
        // Each label reads its text from the string table by numeric id.
        mTrans.FindChild("Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27034);

        mPanelHero.FindChild("Title").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27091);
        mPanelGear.FindChild("Title").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(27092);

        // This only sets the wrap mode; it does not start playback.
        mHero2.GetComponent<Animation>().GetClip("Move").wrapMode = WrapMode.Loop;

        mGear1.GetComponent<Animation>().GetClip("Finish").wrapMode = WrapMode.Loop;
    }

    private Transform mTrans;

    private Transform mPanelHero;
    private Transform mPanelGear;

    private Transform mHero1;
    private Transform mHero2;

    private Transform mGear1;
}
