using System.Collections.Generic;

namespace Portal.DataModel.Auth.Requests
{
    /// <summary>
    /// Запрос массового удаления сессий пользователя
    /// </summary>
    public class BatchDeleteSessionsRequest
    {
        /// <summary>
        /// Идентификаторы сессий
        /// </summary>
        public IList<string> SessionIds{ get; set; }
    }
}
