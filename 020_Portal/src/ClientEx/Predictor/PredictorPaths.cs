/*
 * Holds fixed relative paths for three predictor v2.0 finder endpoints.
 */
namespace Portal.ClientEx.Predictor
{
    public static class PredictorPaths
    {
        public static readonly string FindUser = "predictor/v2.0/aufinder";
        public static readonly string FindAbonent = "predictor/v2.0/abonfinder";
        public static readonly string FindUsers = "predictor/v2.0/usersfinder";
    }
}
