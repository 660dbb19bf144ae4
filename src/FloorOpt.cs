/*
 * Turns a mouse click into a raycast through the scroll camera and logs, for each hit on the MODEL
 * layer, whether it carries a hero, a gear or neither.
 */
using UnityEngine;

public class FloorOpt : GeneralBehaviour
{

    public void CloseAllMenus()
    {
    }

    /// <summary>
    /// UI제어
    /// </summary>
    private void ShowFloorMenu(Floor floor)
    {

    }

    private void ShowHeroMenu(CHero hero)
    {

    }

    private void ShowGerarMenu(IGear gear)
    {

    }

    private void OnFloorClicked()
    {
        float moveY = SceneMng.ScrollCamera.transform.localPosition.y;
        Ray ray = SceneMng.ScrollCamera.ScreenPointToRay(Input.mousePosition);
        // RaycastAll returns every collider along the ray in no guaranteed order, so one click can
        // log several lines.
        RaycastHit[] Hits = Physics.RaycastAll(ray);
        for (int i = 0; i < Hits.Length; i++)
        {
            RaycastHit Hit = Hits[i];
            {
                if (Hit.collider.gameObject.layer == LayerMask.NameToLayer("MODEL"))
                {
                    // CHero is tested first, so a collider with both components logs as a hero;
                    // hits on other layers log nothing.
                    if (Hit.collider.GetComponent<CHero>())
                    {
                        Util.CustomLog("点中英雄:"+Hit.collider.GetComponent<CHero>().GetName());
                    }
                    else if (Hit.collider.GetComponent<IGear>())
                    {
                        Util.CustomLog("点中机关:" + Hit.collider.GetComponent<IGear>().GetName());
                    }
                    else
                    {
                        Util.CustomLog("没有点中");
                    }
                }
            }
        }
    }
}
