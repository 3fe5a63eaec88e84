namespace Portal.DataModel.Cerberus.Entities
{
    /// <summary>
    /// Номер сотрудника отдела обслуживания
    /// </summary>
    public class ServiceCenterEmployeeId
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="userId">Id пользователя</param>
        /// <param name="serviceCenterCode">Код Офиса Обслуживания</param>
        public ServiceCenterEmployeeId(string userId, string serviceCenterCode)
        {
            // Both values are stored as given, with no null or format check.
            this.UserId = userId;
            this.ServiceCenterCode = serviceCenterCode;
        }

        /// <summary>
        /// Id пользователя
        /// </summary>
        public string UserId { get; }

        /// <summary>
        /// Код Офиса Обслуживания
        /// </summary>
        public string ServiceCenterCode { get; }
    }
}
