/*
 * Base for patch requests: the content to apply and an optional filter; only subclasses may
 * replace Content.
 */
using Kontur.Rest.Filter;

namespace Portal.Requisites
{
    public abstract class PatchRequest
    {
        protected PatchRequest(PatchContent content, IFilter filter = null)
        {
            Content = content;
            Filter = filter;
        }

        public PatchContent Content { get; protected set; }
        public IFilter Filter { get; }
    }
}
