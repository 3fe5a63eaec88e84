/*
 * Describes the JSON body of an aggregating search: a page of found documents with their titles,
 * snippets, attachments and relevance figures, plus data on query correction. All types have plain
 * settable properties, which the JSON deserializer fills by name.
 */
using System;
using Normativ.PublicApi.Client.Core.Helpers;
using Newtonsoft.Json;

namespace Normativ.PublicApi.Client.Core.SearchModel
{
    public class AggregatingSearchResult
    {
        public NormativSearchResult NormativSearchResult { get; set; }
        public AggregatingSearchResultCorrectionMeta CorrectionMeta { get; set; }
    }

    public class AggregatingSearchResultCorrectionMeta
    {
        public string Query { get; set; }
        public bool QueryWasCorrected { get; set; }
        public string OriginalQuery { get; set; }
    }

    public class NormativFoundDocument
    {
        public int DocumentId { get; set; }
        public int ModuleId { get; set; }
        public int Status { get; set; }

        /// <summary>
        /// Read and written as year-month-day text through DateOnlyConverter, as is EntryDate
        /// below, which may be null.
        /// </summary>
        [JsonConverter(typeof(DateOnlyConverter))]
        public DateTime RevisionDate { get; set; }

        [JsonConverter(typeof(DateOnlyConverter))]
        public DateTime? EntryDate { get; set; }

        /// <summary>
        /// Title, snippets and attachments arrive as nested objects and arrays; arrays stay null
        /// when the body omits them.
        /// </summary>
        public NormativFoundDocumentTitle Title { get; set; }
        public NormativFoundDocumentSnippet[] Snippets { get; set; }
        public NormativFoundDocumentAttachment[] Attachments { get; set; }

        public string PieceId { get; set; }
        public string PieceAnchor { get; set; }
        public NormativFoundDocumentPieceTitle PieceTitle { get; set; }

        public NormativFoundDocumentRelevance Relevance { get; set; }
    }

    public class NormativFoundDocumentAttachment
    {
        public string Name { get; set; }
        public string Extension { get; set; }
        /// <summary>
        /// ContentSize is a 32-bit int, so the body must give it within that range for
        /// deserialization to succeed.
        /// </summary>
        public int ContentSize { get; set; }
        public int Class { get; set; }
    }

    public class NormativFoundDocumentPieceTitle
    {
        public string Title { get; set; }
        public string HighlightedTitle { get; set; }
        public string HighlightBefore { get; set; }
        public string HighlightAfter { get; set; }
    }

    public class NormativFoundDocumentRelevance
    {
        /// <summary>
        /// Relevance is fractional, while the other three scores are whole 64-bit numbers.
        /// </summary>
        public double Relevance { get; set; }
        public long TotalRelevance { get; set; }
        public long RankerRelevance { get; set; }
        public long NormativRank { get; set; }
    }

    /// <summary>
    /// The highlighted text fields come with HighlightBefore and HighlightAfter strings, the same
    /// pair that titles and piece titles carry.
    /// </summary>
    public class NormativFoundDocumentSnippet
    {
        public string Type { get; set; }

        public string HighlightBefore { get; set; }
        public string HighlightAfter { get; set; }

        public string HighlightedText { get; set; }
        public string HighlightedShortText { get; set; }

        public bool IsShortTextStartOnBoundary { get; set; }
        public bool IsShortTextEndOnBoundary { get; set; }
        public int ContainerWordIndex { get; set; }
        public string[] HighlightedColumns { get; set; }
    }

    public class NormativFoundDocumentTitle
    {
        public string WholeName { get; set; }
        public string HighlightedWholeName { get; set; }

        public string BaseName { get; set; }
        public string HighlightedBaseName { get; set; }

        public string ExtensionName { get; set; }
        public string HighlightedExtensionName { get; set; }

        public string HighlightBefore { get; set; }
        public string HighlightAfter { get; set; }
    }

    /// <summary>
    /// Documents holds one page; TotalCount, Limit and Offset are integers read alongside it, while
    /// the search request sends offset and limit as query parameters.
    /// </summary>
    public class NormativSearchResult
    {
        public NormativFoundDocument[] Documents { get; set; }
        public int TotalCount { get; set; }
        public int Limit { get; set; }
        public int Offset { get; set; }
    }
}
