/*
 * Drives a gauge of ten NGUI sliders, Slider_0 to Slider_9, found under this object in Awake. A
 * SmoothVal component on the same object tweens their values. Init shows only slider 0 and sets it
 * to 0. Each SetSliderSmooth call reveals its slider and tweens it, and Stop halts the tween.
 * Earlier sliders are not hidden again, so the gauge builds up as higher indices are used.
 */
using UnityEngine;


public class DiceDustGachaGaugeControl : MonoBehaviour
{
    SmoothVal _smoothVal;
    const int MAX_SLIDER = 10;
    private float _prevVal = 0f;
    UISlider[] _slider = new UISlider[MAX_SLIDER];

    void Awake()
    {
        InitComponent();
    }

    private void InitComponent()
    {
        for (int i = 0; i < MAX_SLIDER; i++)
        {
            _slider[i] = util.GetComponent<UISlider>(gameObject, string.Format("Slider_{0}", i));
        }

        _smoothVal = GetComponent<SmoothVal>();
    }

    /// <summary>
    /// Only slider 0 is reset to 0. Sliders 1 to 9 are hidden but keep whatever value they last
    /// had.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < MAX_SLIDER; i++)
        {
            if (i == 0)
            {
                _slider[i].gameObject.SetActive(true);
            }
            else 
            { 
                _slider[i].gameObject.SetActive(false);
            }
        }

        _slider[0].value = 0;
    }

    /// <summary>
    /// Starts the tween 0.1 below the target, clamped at 0, so the slider eases over a short span.
    /// A target of 0.3 runs from 0.2, a target of 1 from 0.9, and a target of 0.05 from 0. The
    /// switch routes each index to the OnChange handler bound to that slider. An index outside 0 to
    /// 9 throws at the array access before the switch.
    /// </summary>
    public void SetSliderSmooth(int index, float value, float speed)
    {
        _slider[index].gameObject.SetActive(true);

        _prevVal = value - 0.1f;
        if (_prevVal < 0)
        {
            _prevVal = 0;
        }
        
        switch (index)
        {
            case 0:
                _smoothVal.Play(OnChange0, speed, _prevVal, value, 0);
                break;
            case 1:
                _smoothVal.Play(OnChange1, speed, _prevVal, value, 0);
                break;
            case 2:
                _smoothVal.Play(OnChange2, speed, _prevVal, value, 0);
                break;
            case 3:
                _smoothVal.Play(OnChange3, speed, _prevVal, value, 0);
                break;
            case 4:
                _smoothVal.Play(OnChange4, speed, _prevVal, value, 0);
                break;
            case 5:
                _smoothVal.Play(OnChange5, speed, _prevVal, value, 0);
                break;
            case 6:
                _smoothVal.Play(OnChange6, speed, _prevVal, value, 0);
                break;
            case 7:
                _smoothVal.Play(OnChange7, speed, _prevVal, value, 0);
                break;
            case 8:
                _smoothVal.Play(OnChange8, speed, _prevVal, value, 0);
                break;
            case 9:
                _smoothVal.Play(OnChange9, speed, _prevVal, value, 0);
                break;
        }
    }

    /// <summary>
    /// Each OnChange handler writes the tween value into its own slider through UtilForNGUI.
    /// </summary>
    private void OnChange0(float retVal)
    {
        UtilForNGUI.SetSliderValue(_slider[0], retVal);
    }

    private void OnChange1(float retVal)
    {
        UtilForNGUI.SetSliderValue(_slider[1], retVal);
    }

    private void OnChange2(float retVal)
    {
        UtilForNGUI.SetSliderValue(_slider[2], retVal);
    }

    private void OnChange3(float retVal)
    {
        UtilForNGUI.SetSliderValue(_slider[3], retVal);
    }

    private void OnChange4(float retVal)
    {
        UtilForNGUI.SetSliderValue(_slider[4], retVal);
    }

    private void OnChange5(float retVal)
    {
        UtilForNGUI.SetSliderValue(_slider[5], retVal);
    }

    private void OnChange6(float retVal)
    {
        UtilForNGUI.SetSliderValue(_slider[6], retVal);
    }

    private void OnChange7(float retVal)
    {
        UtilForNGUI.SetSliderValue(_slider[7], retVal);
    }

    private void OnChange8(float retVal)
    {
        UtilForNGUI.SetSliderValue(_slider[8], retVal);
    }

    private void OnChange9(float retVal)
    {
        UtilForNGUI.SetSliderValue(_slider[9], retVal);
    }

    public void Stop()
    {
        _smoothVal.Stop();
    }
}
