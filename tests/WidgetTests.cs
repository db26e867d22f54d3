/*
 * Tests two widget scripts on objects built in code: a SliderBar that clamps its value, fills and
 * reports changes, and a dropdown sample that writes both dropdown values to a text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WidgetTests : Play
{
    [Fact]
    public void ASliderBarClampsItsValueFillsToItsShareAndReportsEachChange()
    {
        var bar = new GameObject("Bar").AddComponent<SliderBar>();
        bar.Slider = bar.gameObject.AddComponent<Image>();
        var changes = 0;
        bar.onValueChanged.AddListener(() => changes++);
        bar.maxValue = 200;
        bar.value = 50;
        // A value of 50 out of 200 fills a quarter.
        Assert.Equal(0.25f, bar.Slider.fillAmount);
        bar.value = 300;
        Assert.Equal(200, bar.value);
        Assert.Equal(1f, bar.Slider.fillAmount);
        bar.value = -5;
        Assert.Equal(0, bar.value);
        // Four reports come over the four assignments made after the listener was added.
        Assert.Equal(4, changes);
    }

    [Fact]
    public void TheDropdownSampleShowsBothValuesOrAsksForAChoice()
    {
        var sample = new GameObject("Sample").AddComponent<DropdownSample>();
        var (plain, placeholder) = (sample.gameObject.AddComponent<TMP_Dropdown>(), new GameObject("Other").AddComponent<TMP_Dropdown>());
        var text = sample.gameObject.AddComponent<TextMeshProUGUI>();
        // Scenes.Set fills the sample's fields by name, given as name-value pairs.
        Scenes.Set(sample, "text", text, "dropdownWithoutPlaceholder", plain, "dropdownWithPlaceholder", placeholder);
        placeholder.value = -1;
        sample.OnButtonClick();
        // A dropdown at -1 has no choice, which gives the error text.
        Assert.Equal("Error: Please make a selection", text.text);
        plain.value = 2;
        placeholder.value = 0;
        sample.OnButtonClick();
        Assert.Equal("Selected values:\n2 - 0", text.text);
    }
}
