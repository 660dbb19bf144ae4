/*
 * Fills the tutorial start popup's title, description and OK label from StringMng. Both the OK and
 * close buttons hide the popup and call NewTutorialMng's Show.
 */
using UnityEngine;
using DataTable;
public class TutorialStart : MonoBehaviour {

	// Use this for initialization
    public void InitControl(int stringIndex)
    {
        transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1966);
        // Only the description varies per call; the title and button texts are fixed string
        // indices.
        transform.FindChild("Label_Desc").GetComponent<UILabel>().text = StringMng.GetInstance().Get(stringIndex);
        transform.FindChild("Button_OK").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1967);
	}

    //Button Event
    void OnOk()
    {
        NewTutorialMng.GetInstance().HideTutorialStart();
        NewTutorialMng.GetInstance().Show();
    }
    
    /// <summary>
    /// Does exactly what OnOk does, so closing still calls NewTutorialMng's Show.
    /// </summary>
    void OnClose()
    {
        NewTutorialMng.GetInstance().HideTutorialStart();
        NewTutorialMng.GetInstance().Show();
    }

}
