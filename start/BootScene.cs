// The host's part: the objects of the boot scene, as the scene would hold them.
public static class BootScene
{
    public static void Build()
    {
    }
}
