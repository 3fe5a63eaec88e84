using System;

namespace Portal.DataModel.Enigma.Responses
{
    public class DecryptTaskResponse
    {
        /// <summary>
        /// Идентификатор задачи на расшифрование.
        /// </summary>
        public Guid TaskId { get; set; }

        /// <summary>
        /// Uri ресурса с конечным состоянием задачи.
        /// </summary>
        public string ResultUri { get; set; }
    }
}
