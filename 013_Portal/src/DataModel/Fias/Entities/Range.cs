using l;

namespace Portal.DataModel.Fias.Entities
{
    public class Range
    {
        [Json.cr("start")]
        public int Start;

        [Json.cr("finish")]
        public int Finish;
    }
}
