/*
 * Connects UI sliders and toggles to Unity's quality level and a post-processing flag, and saves
 * both through SaveData and GSF_SaveLoad. Slider positions 0, 1 and 2 map to quality levels 0, 2
 * and 4.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicsSettings : MonoBehaviour
{
    public void SetSliderValueToLastTime(Slider graphicsSlider)
    {
        SDKManager.GetInstance().AdShowRequest_Unity(3, 10000);
        graphicsSlider.value = SaveData.Instance.qualitysetting;
    }

    public void ChangeQuality(int level)
    {
        QualitySettings.SetQualityLevel(level);
    }

    public void value(Slider slider)
    {
        // The cast truncates, so 1.7 selects case 1 (level 2); positions outside 0 to 2 leave
        // quality unchanged.
        switch ((int)slider.value)
        {
            case 0:
                ChangeQuality(0);
                break;
            case 1:
                ChangeQuality(2);
                break;
            case 2:
                ChangeQuality(4);
                break;
        }
    }
    public void value(int value)
    {
        switch (value)
        {
            case 0:
                ChangeQuality(0);
                break;
            case 1:
                ChangeQuality(2);
                break;
            case 2:
                ChangeQuality(4);
                break;
        }
    }

    public void SaveQuality(Slider qualityslider)
    {
        // Stores the slider position rather than the mapped level, so SetSliderValueToLastTime can
        // restore it directly.
        SaveData.Instance.qualitysetting = (int)qualityslider.value;
        GSF_SaveLoad.SaveProgress();
    }

    public void Toggle(Toggle toggle)
    {
        toggle.isOn = SaveData.Instance.Postprocessing;
    }

    public void ToggleChange(Toggle toggle)
    {
        SaveData.Instance.Postprocessing = toggle.isOn;
        GSF_SaveLoad.SaveProgress();
    }
}
