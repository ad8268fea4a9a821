/*
 * Fills the two labels of one pause-menu row; each setter does nothing when its Text reference is
 * unassigned, so a row may leave out either label.
 */
using UnityEngine;
using UnityEngine.UI;
using Extensions.System.Numeric;

public class PauseMenuTableEntry : MonoBehaviour
{
    public Text fieldNameText;
    public Text valueText;

    public void SetFieldName(string fieldName)
    {
        if (fieldNameText != null)
        {
            fieldNameText.text = fieldName;
        }
    }

    public void SetValue(string value)
    {
        if (valueText != null)
        {
            valueText.text = value;
        }
    }
}
