/*
 * Shows on the Slider image's fill where Value sits between MinValue and MaxValue. Each property
 * setter stores its field, then refreshes the fill and raises onValueChanged, even when nothing
 * changed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
[AddComponentMenu("UI/SliderBar", 33), RequireComponent(typeof(RectTransform)), DisallowMultipleComponent]
public class SliderBar : MonoBehaviour
{
    [SerializeField]
    private float MinValue;
    [SerializeField]
    private float MaxValue = 100;
    [SerializeField]
    private float Value;
    public Image Background;
    public Image Slider;
    public UnityEvent onValueChanged;

    public float minValue
    {
        get
        {
            return MinValue;
        }
        set
        {
            MinValue = value;
            ValueChanged();
        }
    }


    public float maxValue
    {
        get
        {
            return MaxValue;
        }
        set
        {
            MaxValue = value;
            ValueChanged();
        }
    }


    public float value
    {
        get
        {
            return Value;
        }
        set
        {
            // Only value is clamped, so changing the bounds later does not re-clamp Value. With a
            // range of 0 to 100, setting 150 stores 100.
            Value = Mathf.Clamp(value, minValue, maxValue);
            ValueChanged();
        }
    }
    public void ValueChanged()
    {
        // With min 0, max 100 and value 25, fillAmount becomes 0.25. InverseLerp keeps the result
        // between 0 and 1 and gives 0 when the bounds are equal.
        Slider.fillAmount = Mathf.InverseLerp(minValue, maxValue, value);
        onValueChanged.Invoke();
    }
}
