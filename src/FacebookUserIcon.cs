/*
 * Fills an icon's profile picture, foreground label and position label. Each setter skips a field
 * that was left unassigned, so an icon may omit any of the three.
 */
using UnityEngine;
using UnityEngine.UI;

public class FacebookUserIcon : MonoBehaviour
{
    public RawImage profilePictureImage;
    public Text foregroundText;
    public Text positionText;

    public void SetForegroundText(string foregroundText)
    {
        if(this.foregroundText != null)
        {
            this.foregroundText.text = foregroundText;
        }
    }

    public void SetPositionText(string positionText)
    {
        if (this.positionText != null)
        {
            this.positionText.text = positionText;
        }
    }

    public void SetProfilePicture(Texture profilePicture)
    {
        if(profilePictureImage != null)
        {
            profilePictureImage.texture = profilePicture;
        }
    }
}
