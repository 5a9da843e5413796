/*
 * Top-level action categories; Video is zero and so is the default.
 */
namespace CommonLib.Events.Enums
{
    public enum ActionEnum
    {
        Video,
        Language,
        Dialog,
        Event,
        Adjustment,
        Shot,
        File,
        SetCH9323Data
    }
}
