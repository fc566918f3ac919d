// Registers the level scene set-ups by name.
public static partial class Scenes
{
    static partial void RegisterLevels()
    {
    }
}
