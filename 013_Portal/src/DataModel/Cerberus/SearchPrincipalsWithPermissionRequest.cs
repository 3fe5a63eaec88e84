namespace Portal.DataModel.Cerberus
{
    /// <summary>
    /// Paged search for principals with a permission in a service, optionally on one object and
    /// of one principal type; the subclasses name the permission.
    /// </summary>
    public class SearchPrincipalsWithPermissionRequest
    {
        public string Service { get; set; }

        public string Object { get; set; }

        public PrincipalType? Type { get; set; }

        public int Skip { get; set; }

        public int Take { get; set; }
    }

    /// <summary>
    /// Narrows the search to principals holding the named job (now an operations group).
    /// </summary>
    public class SearchPrincipalsWithJobPermissionRequest : SearchPrincipalsWithPermissionRequest
    {
        public string Job { get; set; }
    }

    /// <summary>
    /// Narrows the search to principals holding the named operation.
    /// </summary>
    public class SearchPrincipalsWithOperationPermissionRequest : SearchPrincipalsWithPermissionRequest
    {
        public string Operation { get; set; }
    }
}
