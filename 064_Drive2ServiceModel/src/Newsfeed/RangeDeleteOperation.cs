/*
 * Carries PathFrom and PathTo strings, stored as given with no null or ordering check.
 */
namespace Drive2.ServiceModel.Newsfeed
{
    public class RangeDeleteOperation
    {
        public RangeDeleteOperation(string pathFrom, string pathTo)
        {
            PathFrom = pathFrom;
            PathTo = pathTo;
        }

        public string PathFrom { get; }

        public string PathTo { get; }
    }
}
