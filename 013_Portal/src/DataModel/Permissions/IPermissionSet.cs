namespace Portal.DataModel.Permissions
{
    /// <summary>
    /// The contract for one customer's entitlements: presence checks, access periods and numeric
    /// limits, all keyed by IDs from Ids.
    /// </summary>
    public interface IPermissionSet
    {
        /// <summary>
        /// Доступные ID разрешений
        /// </summary>
        IPermissionId Ids { get; }

        /// <summary>
        /// Проверить наличие доступа
        /// </summary>
        /// <param name="resourceId">ID разрешения</param>
        bool HasPermission(string resourceId);

        /// <summary>
        /// Проверить наличие доступа
        /// </summary>
        /// <param name="resourceId">ID разрешения</param>
        /// <param name="ignoreParentService">Не проверять наличие родительского сервиса</param>
        bool HasPermission(string resourceId, bool ignoreParentService);

        /// <summary>
        /// Получить количество доступных пользователю сабов
        /// </summary>
        int MaxSubOrgsCount();

        /// <summary>
        /// Получить количество доступных пользователю сабов из сервиса
        /// </summary>
        int StoredMaxSubOrgsCount();

        /// <summary>
        /// Количество дополнительных пользователей для ЛКДО, которым можно выдать доступ
        /// </summary>
        int ClientCabinetClientWithKeAccessCount();

        /// <summary>
        /// Список доступных пользователю форм, которые заполняются через конструктор форм
        /// </summary>
        int[] GetAllowedFormPacks();

        /// <summary>
        /// Получить период доступа (от и до) по ресурсу (услуге)
        /// </summary>
        /// <param name="resourceId">ID разрешения</param>
        PermissionPeriod AccessPeriod(string resourceId);

        /// <summary>
        /// Получить список разрешений (без учета периода)
        /// </summary>
        string[] AllowedServices();
    }
}
