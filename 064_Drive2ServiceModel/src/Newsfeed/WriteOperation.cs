/*
 * Records a document with a time; Document can be replaced after construction while When is fixed.
 */
using System;

namespace Drive2.ServiceModel.Newsfeed
{
    public class WriteOperation
    {
        public WriteOperation(DateTime when, Document document)
        {
            Document = document;
            When = when;
        }

        public Document Document { get; set; }
        public DateTime When { get; }
    }
}
