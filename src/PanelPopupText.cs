/*
 * Restarts every alpha tween on the popup and its children, then sets the child Label's text, so
 * each call shows the popup again.
 */
using UnityEngine;

public class PanelPopupText : MonoBehaviour {

    public void SetPopupText(string str)
    {
        TweenAlpha[] btAlpah = GetComponentsInChildren<TweenAlpha>();
        foreach (TweenAlpha tween in btAlpah)
        {
            tween.Reset();
            tween.Play(true);
        }

        transform.FindChild("Label").GetComponent<UILabel>().text = str;
    }
}
