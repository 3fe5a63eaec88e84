/*
 * Document holds a path, a read-only field map and optional content metadata; DocumentContent
 * pairs a MIME type with a length.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Drive2.ServiceModel
{
    /// <summary>
    /// Документ: путь, поля и описание контента, если он загружен.
    /// </summary>
    public class Document
    {
        public Document(DocumentPath path, IReadOnlyDictionary<string, DriveDocumentValue> fields, DocumentContent content)
        {
            // Path is not null-checked here, unlike in Copy and Count.
            Path = path;
            // A null field map becomes an empty dictionary, so Fields is never null.
            Fields = fields ?? new Dictionary<string, DriveDocumentValue>();
            Content = content;
        }

        public DocumentPath Path { get; }

        public IReadOnlyDictionary<string, DriveDocumentValue> Fields { get; }

        [CanBeNull]
        public DocumentContent Content { get; }

        /// <summary>
        /// Only the path is printed; fields and content are left out.
        /// </summary>
        public override string ToString() => $"{nameof(Path)}: {Path}";
    }

    public class DocumentContent
    {
        public DocumentContent(string type, long length)
        {
            Type = type;
            Length = length;
        }

        /// <summary>
        /// MIME-тип контента.
        /// </summary>
        public string Type { get; }

        public long Length { get; }
    }
}
