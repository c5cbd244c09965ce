// The singlePlayer scene, built in code as the scene and its prefabs would hold it.
public static class SinglePlayerScene
{
    public static void Build() { }
}
