/*
 * One entry of ContentDocumentMeta.Revisions: an id pair, a status code and dates. Both dates pass
 * through DateOnlyConverter, and EntryDate may be absent.
 */
using System;
using Normativ.PublicApi.Client.Core.Helpers;
using Newtonsoft.Json;

namespace Normativ.PublicApi.Client.Core.ContentModel.Documents
{
    public class ContentDocumentRevisionInfo
    {
        public int ModuleId { get; set; }

        public int DocumentId { get; set; }

        public int Status { get; set; }

        [JsonConverter(typeof(DateOnlyConverter))]
        public DateTime RevisionDate { get; set; }

        [JsonConverter(typeof(DateOnlyConverter))]
        public DateTime? EntryDate { get; set; }
    }
}
