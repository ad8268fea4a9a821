/*
 * Fills one row of a rankings table. SetField writes uppercased text into the label chosen by the
 * field value, and any value outside the three handled cases changes nothing. SetProfilePicture
 * assigns the avatar texture.
 */
using UnityEngine;
using UnityEngine.UI;

public class FacebookRankingsTableEntry : MonoBehaviour {

    [SerializeField]
    private Text positionText;

    [SerializeField]
    private Text userNameText;

    [SerializeField]
    private Text totalScoreText;

    [SerializeField]
    private RawImage profilePictureImage;

    /// <summary>
    /// Only code in the same assembly can assign this id.
    /// </summary>
    public string ReferencedUserId {
        get; internal set;
    }

    public void SetField(FacebookRankingsTableField field, string text) {
        switch (field) {
            case FacebookRankingsTableField.Position:
                positionText.text = text.ToUpperInvariant();
                break;
            case FacebookRankingsTableField.UserName:
                userNameText.text = text.ToUpperInvariant();
                break;
            case FacebookRankingsTableField.TotalPoints:
                totalScoreText.text = text.ToUpperInvariant();
                break;
        }
    }

    public void SetProfilePicture(Texture texture) {
        profilePictureImage.texture = texture;
    }

}
