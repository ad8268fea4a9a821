// Builds the scene (filled by its issue).
public static class GameSceneBuilder {
    public static void Build() {
    }
}
