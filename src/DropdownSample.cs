/*
 * On button click, writes both dropdowns' selected indices to a label. It shows an error instead
 * when the placeholder dropdown's value is not above -1, and only that dropdown is checked.
 */
using TMPro;
using UnityEngine;

public class DropdownSample : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI text;
    [SerializeField] TMP_Dropdown dropdownWithoutPlaceholder;
    [SerializeField] TMP_Dropdown dropdownWithPlaceholder;

    public void OnButtonClick()
    {
        text.text = dropdownWithPlaceholder.value > -1 ?
            "Selected values:\n" +
            dropdownWithoutPlaceholder.value.ToString() + " - " +
            dropdownWithPlaceholder.value.ToString() :
            "Error: Please make a selection";
    }
}
