/*
 * Names one document by a path string, stored without validation.
 */
namespace Drive2.ServiceModel.Newsfeed
{
    public class DeleteOperation
    {
        public DeleteOperation(string documentPath)
        {
            DocumentPath = documentPath;
        }

        public string DocumentPath { get; }
    }
}
