// Builds the scene (filled by its issue).
public static class TutoScene {
    public static void Build() {
    }
}
