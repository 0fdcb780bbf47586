namespace LANNONOR.Config
{
    /// <summary>
    /// Imported by SoundControls with "using static"; none of its callers needs a member of it.
    /// </summary>
    public static class UserConfig
    {
    }
}
