/*
 * Patch request for a group that keeps the obsolete Name and PatchContent properties consistent
 * with Content. Both act on the "base/name" requisite: Name edits it in Content's updates and
 * deletes, and the PatchContent setter carries an existing name over into new content.
 */
using System;
using System.Collections.Generic;
using Kontur.Rest.Filter;
using Portal.Common;

namespace Portal.Requisites
{
    public class PatchGroupRequest : PatchRequest
    {
        public PatchGroupRequest(Guid groupId, PatchContent content = null, IFilter filter = null)
            : base(content, filter)
        {
            GroupId = groupId;
        }

        public Guid GroupId { get; }

        [Obsolete("Use base/name requisite instead")]
        public string Name
        {
            get { return Content?.Updates?.GetValueOrNull("base/name"); }
            set
            {
                // Setting a name puts it in the updates and removes any pending delete of it, so
                // the name is not both updated and deleted.
                if (value != null)
                {
                    if (Content == null)
                        Content = new PatchContent(new Requisites {{"base/name", value}}, null);
                    else
                        Content.Updates["base/name"] = value;

                    if (Content.Deletes != null && Content.Deletes.Contains("base/name"))
                        Content.Deletes.Remove("base/name");
                }
                else
                {
                    // Clearing turns into a delete of "base/name"; an update whose text is empty
                    // or whitespace is left in Updates.
                    if (Content == null)
                        Content = new PatchContent(new Requisites(), new List<string> {"base/name"});
                    if (Content.Updates != null && Content.Updates.HasNotEmptyValue("base/name"))
                        Content.Updates.Remove("base/name");
                    // A null Deletes list is handled by building new content that keeps the
                    // current updates.
                    if (Content.Deletes == null)
                        Content = new PatchContent(Content.Updates ?? new Requisites(), new List<string> {"base/name"});
                    else if (!Content.Deletes.Contains("base/name"))
                        Content.Deletes.Add("base/name");
                }
            }
        }

        [Obsolete("Use Content instead. For setting the value use constructor parameter")]
        public PatchContent PatchContent
        {
            get { return Content; }
            set
            {
                // Remembers the old name before Content is replaced. Example: old updates hold
                // name "A" and the new content has no name, so the new content ends up with "A" in
                // its updates.
                var name = Content?.Updates?.GetValueOrNull("base/name");
                Content = value;

                if (name != null && Content?.Updates?.GetValueOrNull("base/name") == null)
                {
                    if (Content == null)
                        Content = new PatchContent(new Requisites {{"base/name", name}}, null);
                    Content.Updates["base/name"] = name;
                }
            }
        }
    }
}
