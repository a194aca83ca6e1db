namespace DataService.Command.Common.Payload
{
    /// <summary>
    /// Section and culture selection for a payload.
    /// </summary>
    public interface Regional
    {
        string sectionId { get; set; }
        string cultureId { get; set; }
    }
}
