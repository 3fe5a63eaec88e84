/*
 * One module in ContentStructure: id, title, an optional region (null when absent) and the ids of
 * its organs, types and themes.
 */
namespace Normativ.PublicApi.Client.Core.ContentModel.Structure
{
    public class ContentModule
    {
        public int Id { get; set; }

        public string Title { get; set; }

        public int? Region { get; set; }

        public int[] Organs { get; set; }

        public int[] Types { get; set; }

        public int[] Themes { get; set; }
    }
}
