using l;

namespace Portal.DataModel.Fias.Entities
{
    /// <summary>
    /// Описание уровня найденного узла
    /// </summary>
    public class NodeDescription
    {
        [Json.cr("level")]
        public string Level { get; set; }

        [Json.cr("nodeIndex")]
        public int NodeIndex { get; set; }
    }
}
