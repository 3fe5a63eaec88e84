/*
 * Service administration requests, mostly ServiceNameRequest subclasses with no members of their
 * own. AddServiceRequest is instead a ServiceConfiguration built by copying an existing one, so a
 * null argument throws ArgumentNullException and the restriction list is copied into a new list.
 * GetAllServicesRequest carries no data.
 */
namespace Portal.DataModel.Cerberus
{
    public class AddServiceAdminRequest : ServiceAdminRequest
    {
        public AddServiceAdminRequest()
        {
        }
    }

    public class AddServiceRequest : ServiceConfiguration
    {
        public AddServiceRequest(ServiceConfiguration service) : base(service)
        {
        }
    }

    public class DeleteServiceRequest : ServiceNameRequest
    {
        public DeleteServiceRequest()
        {
        }
    }

    public class GetAllServicesRequest
	{
		public GetAllServicesRequest()
		{
		}
	}

    public class GetServiceAdminsRequest : ServiceNameRequest
    {
        public GetServiceAdminsRequest()
        {
        }
    }

    public class GetServiceRequest : ServiceNameRequest
    {
        public GetServiceRequest()
        {
        }
    }
}
