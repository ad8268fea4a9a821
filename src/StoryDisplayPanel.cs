using UnityEngine;

// Root of the story-mode HUD; PlaySceneManager shows it in story mode and hides it in arcade.
public class StoryDisplayPanel : MonoBehaviour
{
}
