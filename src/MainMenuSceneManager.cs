/*
 * Drives the main menu scene. At Start it opens the stage or phase selector when GameManager asks
 * for one, and its buttons set up GameManager for a story or arcade game before loading GameScene.
 * Menus are looked up in menuSystem.menuItemList by the component they carry, so the list order
 * does not matter. If no item carries that component, the call does nothing. GameSceneJustLoaded
 * is set before every load of GameScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuSceneManager : MonoBehaviour {
    [SerializeField] private MultiscreenMenuSystem menuSystem;

    private GameManager gm {
        get { return Singleton<GameManager>.Instance; }
    }

    // MultiscreenMenuSystem has shown its first menu in Awake; open the one the game asked for.
    private void Start() {
        switch (gm.MainMenuMode) {
            case MainMenuMode.ShowStageSelector:
                ShowStageSelectionMenu(false);
                break;
            case MainMenuMode.ShowPhaseSelector:
                ShowStageSelectionMenu(true);
                break;
        }
        // The request is served once; a later plain return to the menu opens the main tab.
        gm.MainMenuMode = MainMenuMode.ShowMainTab;
    }

    /// <summary>
    /// Plays the current phase (set by the phase selection) in story mode.
    /// </summary>
    public void LoadPhase() {
        gm.GameMode = GameMode.Story;
        gm.GameSceneJustLoaded = true;
        SceneManager.LoadScene("GameScene");
    }

    #region Button methods

    public void StartArcadeNormal() {
        StartArcade(ArcadeMode.Normal);
    }

    public void StartArcadeTimeTrial() {
        StartArcade(ArcadeMode.TimeTrial);
    }

    public void StartArcadeOneFail() {
        StartArcade(ArcadeMode.OneFail);
    }

    #endregion

    /// <summary>
    /// Reads the stage and ball chosen in the arcade selection menu and stores them with the mode
    /// in GameManager. It then builds a mission list for that stage and loads the game scene.
    /// </summary>
    private void StartArcade(ArcadeMode arcadeMode) {
        int menuIndex = FindMenuIndex<ArcadeSelectionMenuItem>();
        if (menuIndex < 0) {
            return;
        }
        ArcadeSelectionMenuItem arcadeMenu = menuSystem.menuItemList[menuIndex].GetComponent<ArcadeSelectionMenuItem>();

        gm.GameMode = GameMode.Arcade;
        gm.ArcadeMode = arcadeMode;
        gm.SetCurrentStage(arcadeMenu.SelectedStage);
        gm.CurrentBallKey = arcadeMenu.SelectedBall;
        // Reads gm.CurrentStage, so this must come after SetCurrentStage.
        gm.MissionManager.GenerateNewMissionList(gm.CurrentStage.Index);
        gm.GameSceneJustLoaded = true;
        SceneManager.LoadScene("GameScene");
    }

    /// <summary>
    /// Shows the stage menu without a transition, refreshes its panel and calls OnEnter itself. The
    /// phase selector is opened only after that.
    /// </summary>
    private void ShowStageSelectionMenu(bool showPhases) {
        int menuIndex = FindMenuIndex<StageSelectionMenuItem>();
        if (menuIndex < 0) {
            return;
        }
        menuSystem.ShowMenuInstantly(menuIndex);

        StageSelectionMenuItem stageMenu = menuSystem.menuItemList[menuIndex].GetComponent<StageSelectionMenuItem>();
        stageMenu.UpdateStageSelectionPanel();
        stageMenu.OnEnter();
        if (showPhases) {
            stageMenu.ShowPhaseSelectorInstantly();
        }
    }

    /// <summary>
    /// Returns the index of the first menu item with a T component, or -1 when none has one.
    /// </summary>
    private int FindMenuIndex<T>() where T : Component {
        for (int i = 0; i < menuSystem.menuItemList.Length; i++) {
            if (menuSystem.menuItemList[i].GetComponent<T>() != null) {
                return i;
            }
        }
        return -1;
    }
}
