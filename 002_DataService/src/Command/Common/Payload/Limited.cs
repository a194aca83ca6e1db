namespace DataService.Command.Common.Payload
{
    /// <summary>
    /// Paging fields for a payload; offset and limit carry no range check here.
    /// </summary>
    public interface Limited
    {
        int offset { get; set; }
        int limit { get; set; }
    }
}
