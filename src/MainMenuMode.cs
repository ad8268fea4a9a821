/// <summary>
/// Which menu MainMenuSceneManager opens at Start; it then resets this to ShowMainTab.
/// </summary>
public enum MainMenuMode {
    ShowMainTab,
    ShowStageSelector,
    ShowPhaseSelector
}
