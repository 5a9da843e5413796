/*
 * Carries the MaskingEnum mode that the masking panel publishes.
 */
using CommonLib.Events.Enums;

namespace CommonLib.Events.Entities
{
    public class MaskingEntity
    {
        public MaskingEnum MaskingAction { get; set; }
    }
}
