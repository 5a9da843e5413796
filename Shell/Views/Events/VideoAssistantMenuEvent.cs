namespace Shell.Views.Events
{
    /// <summary>
    /// Names the payload key ("value") of the tool-bar message: 0 when the bars are hidden, 1 when shown.
    /// </summary>
    public class VideoAssistantMenuEvent
    {
        public int value { get; set; }
    }
}
