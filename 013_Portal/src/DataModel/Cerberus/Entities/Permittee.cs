namespace Portal.DataModel.Cerberus.Entities
{
    /// <summary>
    /// Subject that permissions are granted to. The factories return either a role or a principal.
    /// </summary>
    public abstract class Permittee
    {
        /// <summary>
        /// Субъект проставлен как роль
        /// </summary>
        /// <param name="name">Наименование роли</param>
        public static RolePermittee Role(string name) => new RolePermittee(name);

        /// <summary>
        /// Субъект проставлен как учетная запись
        /// </summary>
        /// <param name="principal">Учетная запись</param>
        public static PrincipalPermittee Principal(Principal principal) => new PrincipalPermittee(principal);
    }
}
