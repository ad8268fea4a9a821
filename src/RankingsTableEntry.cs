/*
 * Holds the UI elements of one rankings row and the id of the user it shows. SetField routes text
 * to the label for the given field and upper-cases it with invariant culture rules, so the result
 * doesn't vary with the device locale; a field value not covered by the switch is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingsTableEntry : MonoBehaviour
{
    public Text positionText;
    public Text userNameText;
    public Text experiencePointsText;
    public Text goalsText;
    public Text matchesText;
    public RawImage pictureImage;

    /// <summary>
    /// Only code in the same assembly can assign the id.
    /// </summary>
    public string UserId { get; internal set; }

    public void SetField(RankingsTableFields field, string text)
    {
        switch (field)
        {
            case RankingsTableFields.Goals:
                this.goalsText.text = text.ToUpperInvariant();
                break;
            case RankingsTableFields.Matches:
                this.matchesText.text = text.ToUpperInvariant();
                break;
            case RankingsTableFields.UserName:
                this.userNameText.text = text.ToUpperInvariant();
                break;
            case RankingsTableFields.Position:
                this.positionText.text = text.ToUpperInvariant();
                break;
            case RankingsTableFields.ExperiencePoints:
                this.experiencePointsText.text = text.
                                                    ToUpperInvariant();
                break;
        }
    }

    public void SetImage(Texture texture)
    {
        this.pictureImage.texture = texture;
    }
}
