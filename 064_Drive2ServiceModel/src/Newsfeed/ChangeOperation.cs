/*
 * Records a Patch for a document path together with a time, and checks no argument for null.
 */
using System;

namespace Drive2.ServiceModel.Newsfeed
{
    public class ChangeOperation
    {
        public ChangeOperation(DateTime when, DocumentPath documentName, Patch patch)
        {
            DocumentName = documentName;
            Patch = patch;
            When = when;
        }

        public DocumentPath DocumentName { get; }
        public Patch Patch { get; }
        public DateTime When { get; }
    }
}
