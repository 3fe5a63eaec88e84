/*
 * SenderConfigurationBase holds the settings shared by the create, patch and stored sender
 * configurations. These are the name, unique fields, allowed services, upregistration, wizard and
 * dialog settings, a scope and enabled flag for Banhammer, metrics fields and custom error URLs
 * for expired or cancelled invites. Only its constructor does any work.
 */
using System;
using System.Collections.Generic;

namespace Portal.DataModel.Invites
{
    public abstract class SenderConfigurationBase
    {
        public SenderConfigurationBase(
            string name,
            HashSet<string> customUniqueFields = null,
            List<string> allowedServices = null,
            string setPasswordRelationLink = null
        ) {
            Name = name;
            // A null argument becomes an empty HashSet, and the next line does the same with an
            // empty List. Code that reads CustomUniqueFields or AllowedServices after construction
            // never sees null unless a setter assigns it.
            CustomUniqueFields = customUniqueFields ?? new HashSet<string>();
            AllowedServices = allowedServices ?? new List<string>();
            SetPasswordRelationLink = setPasswordRelationLink;
        }

        public string Name { get; set; }
        public HashSet<string> CustomUniqueFields { get; set; }
        public List<string> AllowedServices { get; set; }
        
        /// <summary>
        /// Kept for older clients. The derived requests always pass null here.
        /// </summary>
        [Obsolete("Use UpregistrationCustomizeId to use your upregistration.")]
        public string SetPasswordRelationLink { get; set; }
        public string UpregistrationCustomizeId { get; set; }
        public string UpregistrationAlias { get; set; }
        public string PandoraResourceId { get; set; }
        public string WizardConfiguration { get; set; }
        public bool BanhammerIsEnabled { get; set; }
        public bool DialogsIsEnabled { get; set; }
        public string DialogsCustomizationName { get; set; }
        
        public string BanhammerCustomScope { get; set; }
        /// <summary>
        /// Not set by the constructor, so it stays null unless assigned.
        /// </summary>
        public HashSet<string> MetricsFields { get; set; }

        public string CustomExpiredInviteErrorUrl { get; set; }
        public string CustomCanceledInviteErrorUrl { get; set; }
    }
}
