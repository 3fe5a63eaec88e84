namespace Portal.DataModel.Cerberus
{
    /// <summary>
    /// Names a service and the principal to act on as its administrator.
    /// </summary>
    public class ServiceAdminRequest : ServiceNameRequest
    {
        public Principal Principal { get; set; }
    }
}
