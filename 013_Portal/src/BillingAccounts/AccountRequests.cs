/*
 * Request shapes for searching and writing billing accounts. SearchAccountRequest carries optional
 * paging, filter and sort. PatchContent lists fields to set and fields to remove, and PatchRequest
 * pairs it with an account id and optional validation policies to skip. PatchAccountContent and
 * PatchAccountRequest repeat that shape without the account id. PatchRequestParameters names the
 * account, the field scope and the writer.
 */
using System;
using System.Collections.Generic;
using Kontur.Rest.Filter;
using Portal.Common;

namespace Portal.BillingAccounts
{
    /// <summary>
    /// Every member is nullable, so an unset paging or sort value stays distinct from 0 or from an
    /// explicit direction.
    /// </summary>
    public class SearchAccountRequest
    {
        public int? Skip { get; set; }
        public int? Take { get; set; }
        public IFilter Filter { get; set; }
        public string SortBy { get; set; }
        public SortDirection? SortDirection { get; set; }
    }

    /// <summary>
    /// Fields to set and fields to remove.
    /// </summary>
    public class PatchContent
    {
        public PatchContent(Dictionary<string, string> updates, IList<string> deletes = null)
        {
            // A null updates map becomes an empty one, so Updates is not null right after
            // construction; deletes is stored as given and may stay null.
            Updates = updates ?? new Dictionary<string, string>();
            Deletes = deletes;
        }

        public Dictionary<string, string> Updates { get; set; }

        public IList<string> Deletes { get; set; }
    }

    /// <summary>
    /// Same fields as PatchContent, but with no constructor, so both Updates and Deletes start out
    /// null.
    /// </summary>
    public class PatchAccountContent
    {
        public Dictionary<string, string> Updates { get; set; }

        public IList<string> Deletes { get; set; }
    }

    public class PatchAccountRequest
    {
        /// <summary>
        /// Both arguments are stored as given, with no null checks; skipValidationPolicies may be
        /// left null.
        /// </summary>
        public PatchAccountRequest(PatchAccountContent content, PropsPolicyType[] skipValidationPolicies = null)
        {
            Content = content;
            SkipValidationPolicies = skipValidationPolicies;
        }

        public PatchAccountContent Content { get; }

        /// <summary>
        /// Get-only, like Content, so both are fixed by the constructor.
        /// </summary>
        public PropsPolicyType[] SkipValidationPolicies { get; }
    }

    /// <summary>
    /// A patch-or-create write of one account.
    /// </summary>
    public class PatchRequest
    {
        /// <summary>
        /// accountId, body and skipValidationPolicies are stored unchecked; body and the policies
        /// may be null.
        /// </summary>
        public PatchRequest(Guid accountId, PatchContent body, PropsPolicyType[] skipValidationPolicies = null)
        {
            AccountId = accountId;
            Body = body;
            SkipValidationPolicies = skipValidationPolicies;
        }

        public Guid AccountId { get; }

        public PatchContent Body { get; }

        public PropsPolicyType[] SkipValidationPolicies { get; }
    }

    /// <summary>
    /// Which account is written, the field scope the writer may touch, and who writes.
    /// </summary>
    public class PatchRequestParameters
    {
        /// <summary>
        /// All three values are stored as given and are read-only afterwards.
        /// </summary>
        public PatchRequestParameters(Guid accountId, string scope, string writtenBy)
        {
            AccountId = accountId;
            Scope = scope;
            WrittenBy = writtenBy;
        }

        public Guid AccountId { get; }

        public string Scope { get; }

        public string WrittenBy { get; }
    }
}
