/*
 * Describes moving MoveRoot under NewParent, optionally renaming the moved root. Both paths are
 * required and fixed at construction.
 */
using System.Text;
using JetBrains.Annotations;

namespace Drive2.ServiceModel
{
    /// <summary>
    /// Структура информации о перемещении в папку.
    /// </summary>
    public class Move
    {
        [NotNull]
        public DocumentPath MoveRoot { get; }

        [NotNull]
        public DocumentPath NewParent { get; }

        [CanBeNull]
        public string NewRootName { get; }

        public Move([NotNull] DocumentPath moveRoot, [NotNull] DocumentPath newParent, [CanBeNull] string newRootName = null)
        {
            MoveRoot = moveRoot ?? throw new System.ArgumentNullException(nameof(moveRoot));
            NewParent = newParent ?? throw new System.ArgumentNullException(nameof(newParent));
            // Null means no new name; any other value, even an empty string, is kept as given.
            NewRootName = newRootName;
        }

        public override string ToString()
        {
            var builder = new StringBuilder($"{nameof(MoveRoot)}: {MoveRoot}; {nameof(NewParent)}: {NewParent}");
            // Example: with paths printing as a and b and no new name, the result is "MoveRoot: a;
            // NewParent: b".
            if (NewRootName != null) builder.Append($"; {nameof(NewRootName)}: {NewRootName}");

            return builder.ToString();
        }
    }
}
