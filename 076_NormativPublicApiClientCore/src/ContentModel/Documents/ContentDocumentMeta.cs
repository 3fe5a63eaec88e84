/*
 * Document metadata that Newtonsoft.Json fills from the content endpoints, and the base class of
 * ContentDocument. Date fields are read through DateOnlyConverter, and the nullable dates also
 * accept a missing value.
 */
using System;
using Normativ.PublicApi.Client.Core.Helpers;
using Newtonsoft.Json;

namespace Normativ.PublicApi.Client.Core.ContentModel.Documents
{
    public class ContentDocumentMeta
    {
        public int ModuleId { get; set; }

        public int DocumentId { get; set; }

        /// <summary>
        /// Numeric status code; DocumentStatuses gives titles for codes 1, 2, 3, 4 and 6.
        /// </summary>
        public int Status { get; set; }

        public bool HasIndex { get; set; }

        public int[] Types { get; set; }

        public int[] Organs { get; set; }

        public string TextHash { get; set; }

        public ContentDocumentTitle Title { get; set; }

        [JsonConverter(typeof(DateOnlyConverter))]
        public DateTime RevisionDate { get; set; }

        [JsonConverter(typeof(DateOnlyConverter))]
        public DateTime? EntryDate { get; set; }

        [JsonConverter(typeof(DateOnlyConverter))]
        public DateTime? RevisionEntryDate { get; set; }

        public ContentDocumentRevisionInfo[] Revisions { get; set; }

        public ContentDocumentPartInfo[] AnotherParts { get; set; }

        public ContentDocumentAttachmentInfo[] Attachments { get; set; }

        public ContentDocumentCancellingInfo CancellingInfo { get; set; }

        /// <summary>
        /// ItemConverterType applies DateOnlyConverter to each array element. A plain JsonConverter
        /// attribute here would target the array as a whole.
        /// </summary>
        [JsonProperty(ItemConverterType = typeof(DateOnlyConverter))]
        public DateTime[] AcceptingDates { get; set; }

        public FormMeta FormMeta { get; set; }
    }
}
