// Builds the scene (filled by its issue).
public static class CalleScene {
    public static void Build() {
    }
}
