namespace WeldaRo.Views.Selection
{
    /// <summary>
    /// A view shown under a title.
    /// </summary>
    public interface ITitled
    {
        string Title { get; }
    }
}
