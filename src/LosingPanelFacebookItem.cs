/*
 * Fills one friend row on the losing panel with a profile picture, a position and a points total,
 * with Show and Hide toggling the whole row. Each setter skips its field when that reference is
 * unassigned, so a row may leave out any of the three.
 */
using UnityEngine;
using UnityEngine.UI;
using Extensions.System.Numeric;

public class LosingPanelFacebookItem : MonoBehaviour {
    public RawImage profilePicture;
    public Text positionText;
    public Text points;

    public void SetProfilePicture(Texture profilePicture) {
        if (this.profilePicture != null) {
            this.profilePicture.texture = profilePicture;
        }
    }

    public void SetPosition(int position) {
        if (positionText != null) {
            positionText.text = position.ClampTo(0, 9).ToString();
        }
    }

    public void SetPoints(int puntos) {
        if (points != null) {
            points.text = puntos.ClampTo(0, 999999).ToString();
        }
    }

    public void Hide() {
        this.gameObject.SetActive(false);
    }

    public void Show() {
        this.gameObject.SetActive(true);
    }
}
