/*
 * Shows short-lived popup texts ("+30", "+5s", the wrong-move text) on this canvas, at the screen
 * point where the camera sees the given world position. A wrong move waits until the end of the
 * frame: when a post or target hit in the same frame calls TemporaryCancelWrongMove, it is not
 * shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextPopupCanvasController : MonoBehaviour
{
    // Cloned for every popup (a prefab, or an inactive Text under this canvas).
    [SerializeField]
    private Text popupPrefab;

    [SerializeField]
    private float popupTime = 1.0f;

    private bool wrongMovePending;
    private bool wrongMoveCancelled;
    private Vector3 wrongMovePosition;

    public void ShowGoalPoints(Vector3 worldPosition, int points)
    {
        ShowPopup(worldPosition, "+" + points);
    }

    public void ShowBoosterPoints(Vector3 worldPosition, int points)
    {
        ShowPopup(worldPosition, "+" + points);
    }

    public void ShowPostPoints(Vector3 worldPosition, int points)
    {
        ShowPopup(worldPosition, "+" + points);
    }

    public void ShowTargetPoints(Vector3 worldPosition, int points)
    {
        ShowPopup(worldPosition, "+" + points);
    }

    public void ShowTimeExtendText(Vector3 worldPosition, int seconds)
    {
        ShowPopup(worldPosition, "+" + seconds + "s");
    }

    public void ShowWrongMove(Vector3 worldPosition)
    {
        if (!wrongMoveCancelled)
        {
            wrongMovePending = true;
            wrongMovePosition = worldPosition;
        }
    }

    public void TemporaryCancelWrongMove()
    {
        wrongMovePending = false;
        wrongMoveCancelled = true;
    }

    private void LateUpdate()
    {
        if (wrongMovePending)
        {
            ShowPopup(wrongMovePosition, Localization.GetString("GameplayEvent.WrongMove"));
        }

        wrongMovePending = false;
        wrongMoveCancelled = false;
    }

    private void ShowPopup(Vector3 worldPosition, string message)
    {
        Text popup = Instantiate(popupPrefab);
        popup.transform.SetParent(transform, false);

        Vector3 screenPoint = Camera.main.WorldToScreenPoint(worldPosition);
        popup.rectTransform.position = new Vector3(screenPoint.x, screenPoint.y, 0f);

        popup.text = message;
        popup.gameObject.SetActive(true);

        Destroy(popup.gameObject, popupTime);
    }
}
