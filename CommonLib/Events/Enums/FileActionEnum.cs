/*
 * File list actions for plain and comparison lists; Add is zero and so is the default.
 */
namespace CommonLib.Events.Enums
{
    public enum FileActionEnum
    {
        Add,
        Remove,
        AddComparison,
        RemoveComparison,
        ComparisonSelectedItem,
        ComparisonRemoveItem,
        SetMaxComparisonMode,
        SetMinComparisonMode
    }
}
