/*
 * Swaps this object with another panel; showing the other panel also requests an ad through
 * SDKManager before hiding this one.
 */
using UnityEngine;

public class ActiveDeactiveObjects : MonoBehaviour
{
    public void ShowPanel(GameObject NextPanel)
    {
        SDKManager.GetInstance().AdShowRequest_Unity(3, 10000);
        this.gameObject.SetActive(false);
        NextPanel.SetActive(true);
    }
    public void HidePanel(GameObject NextPanel)
    {
        this.gameObject.SetActive(true);
        NextPanel.SetActive(false);
    }
}
