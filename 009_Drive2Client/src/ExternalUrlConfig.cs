/*
 * Default external URL base, overridable by the cluster config source.
 */
namespace Drive2.Client
{
    public class ExternalUrlConfig
    {
        public string ExternalUrlBase = "https://api.service.example/drive/v2/";
    }
}
