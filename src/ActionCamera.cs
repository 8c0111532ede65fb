/*
 * Runs a short slow-motion cutaway: SetTarget turns off the main camera and player input, this
 * camera then tracks Target each frame, and ResetTimer later restores everything and hides
 * ActionObj.
 */
using System.Collections;
using UnityEngine;

public class ActionCamera : MonoBehaviour
{
    #region MAIN VARIABLES
    public Transform Target;
    public GameObject MainCameraObj;
    public CanvasGroup PlayerControls;
    public GameObject ActionObj;
    #endregion
    void Update()
    {
        if (Target)
        {
            transform.LookAt(Target);
        }
    }
    //Set The Target
    #region Main  Methods
    public void SetTarget(Transform target)
    {
        Target = target;
        MainCameraObj.SetActive(false);
        ToggleControls(false);
        Time.timeScale = 0.2f;
        StartCoroutine(ResetTimer());

    }

    IEnumerator ResetTimer()
    {
        // WaitForSeconds counts scaled time, so at the 0.2 time scale set in SetTarget this waits
        // about 4 real seconds (0.8 / 0.2).
        yield return new WaitForSeconds(0.8f);
        MainCameraObj.SetActive(true);
        ToggleControls(true);
        Time.timeScale = 1f;
        ActionObj.SetActive(false);

    }
    //Control interactivity 
    public void ToggleControls(bool State)
    {
        // Disabling leaves alpha unchanged; enabling forces it back to fully visible.
        if (State)
            PlayerControls.alpha = 1;
        PlayerControls.interactable = State;
        PlayerControls.blocksRaycasts = State;
    }

    #endregion

}
