/*
 * Keeps one of two groups active by screen orientation: the landscape group for either landscape
 * side, the portrait group for every other value. Awake applies the current orientation once, then
 * a coroutine polls Screen.orientation every CheckDelay seconds and raises a private event on
 * change, whose only subscriber is SwitchGroups.
 */
using UnityEngine;

public class OrientableGroupController : MonoBehaviour
{
    public GameObject landscapeGroup;
    public GameObject portraitGroup;
    private ScreenOrientation currentOrientation;
    public float CheckDelay = 0.5f;

    private bool isAlive = true;

    private event System.Action<ScreenOrientation> OnOrientationChange;

    private void Awake()
    {
        this.SwitchGroups(Screen.orientation);
        this.OnOrientationChange += this.SwitchGroups;
        this.StartCoroutine(this.CheckForChanges());
    }

    private System.Collections.IEnumerator CheckForChanges()
    {
        while (this.isAlive)
        {
            var orientation = Screen.orientation;

            // An Unknown reading is skipped; passed to SwitchGroups it would land in the portrait
            // branch.
            if (orientation != ScreenOrientation.Unknown)
            {
                if (this.currentOrientation != Screen.orientation)
                {
                    this.currentOrientation = Screen.orientation;

                    if (this.OnOrientationChange != null)
                    {
                        this.OnOrientationChange(this.currentOrientation);
                    }
                }
            }

            yield return new WaitForSeconds(this.CheckDelay);
        }
    }

    private void SwitchGroups(ScreenOrientation screenOrientation)
    {
        if (screenOrientation == ScreenOrientation.LandscapeLeft ||
            screenOrientation == ScreenOrientation.LandscapeRight)
        {
            this.landscapeGroup.SetActive(true);
            this.portraitGroup.SetActive(false);
        }
        else
        {
            this.landscapeGroup.SetActive(false);
            this.portraitGroup.SetActive(true);
        }
    }
}
