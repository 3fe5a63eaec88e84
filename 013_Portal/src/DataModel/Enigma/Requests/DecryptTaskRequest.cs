namespace Portal.DataModel.Enigma.Requests
{
    public class DecryptTaskRequest
    {
        /// <summary>
        /// Uri ресурса с данными.
        /// </summary>
        public string InputUri { get; set; }
    }
}
