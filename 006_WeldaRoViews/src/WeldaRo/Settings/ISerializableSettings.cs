namespace WeldaRo.Settings
{
    /// <summary>
    /// A part of the palette that keeps its state in the settings.
    /// </summary>
    public interface ISerializableSettings
    {
        void LoadSettings(UISettings settings);
        void SaveSettings(UISettings settings);
    }
}
