namespace Shell.Views.Events
{
    /// <summary>
    /// Names the payload key ("value") of the no-camera hint message: 0 hides the hint, 1 shows it.
    /// </summary>
    public class HintInfoEvent
    {
        public int value { get; set; }
    }
}
