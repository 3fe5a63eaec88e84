namespace Portal.CerberusV2
{
    /// <summary>
    /// Cerberus management API client
    /// </summary>
    public interface IManagementClient
    {
        /// <summary>
        /// Operations with permissions
        /// </summary>
        IPermissionsClient Permissions { get; }

        /// <summary>
        /// Operations with objects
        /// </summary>
        IObjectsClient Objects { get; }

        /// <summary>
        /// Operations with principals
        /// </summary>
        IPrincipalsClient Principals { get; }

        /// <summary>
        /// Operations with integrations
        /// </summary>
        IIntegrationsClient Integrations { get; }

        /// <summary>
        /// Operations with assignments
        /// </summary>
        IAssignmentsClient Assignments { get; }

        /// <summary>
        /// Operations with constraints
        /// </summary>
        IConstraintsClient Constraints { get; }

        /// <summary>
        /// Operations with services
        /// </summary>
        IServicesClient Services { get; }

        /// <summary>
        /// Operations with roles
        /// </summary>
        IRolesClient Roles { get; }

        /// <summary>
        /// Operations with operations groups
        /// </summary>
        IOperationsGroupsClient OperationsGroups { get; }

        /// <summary>
        /// Operations with cerberus events
        /// </summary>
        IEventsClient Events { get; }
    }
}
