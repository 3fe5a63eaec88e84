namespace Portal.Requisites
{
    /// <summary>
    /// Интерфейс сущностей которые используют Портальные реквизиты
    /// </summary>
    public interface IRequisitesEntity
    {
        /// <summary>
        /// Портальные реквизиты
        /// </summary>
        Requisites Requisites { get; }
    }
}
