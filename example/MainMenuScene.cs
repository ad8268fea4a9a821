// Builds the scene (filled by its issue).
public static class MainMenuScene {
    public static void Build() {
    }
}
