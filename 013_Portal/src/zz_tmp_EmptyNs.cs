namespace Portal.ApiKeys.Contract { }
namespace Portal.Common.Certificates.Utilities { }
namespace Portal.Certificates.Rest.Parameters.Request { }
namespace Portal.Requisites.Requests.Json { }
namespace Portal.Common.RequestFactory { }
namespace Portal.ClientEx.Requisites.Requests { }
namespace Portal.DataModel.Requisites.Permissions { }
