/*
 * Carries a single IsCanUndo flag, set by the constructor.
 */
namespace CommonLib.Events.Entities
{
    public class UndoEntity
    {
        public UndoEntity(bool isCanUndo)
        {
            IsCanUndo = isCanUndo;
        }

        public bool IsCanUndo { get; set; }
    }
}
