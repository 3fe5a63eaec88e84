/*
 * Request body for changing a fiscalization user comment, with an optional editor id.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace TelnoVik.Billy.Billing.PaymentsApi.Admin
{
    public class UpdateFiscalizationUserCommentApi
    {
        public Guid? EditorPortalUserId { get; set; }

        /// <summary>
        /// Required, with its default settings, rejects null, empty and whitespace-only text, so
        /// Content needs 1 to 10,000 characters including at least one that is not a space.
        /// </summary>
        [Required]
        [StringLength(10_000, MinimumLength = 0)]
        public string Content { get; set; }
    }
}
