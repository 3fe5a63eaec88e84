using System;
using System.Threading.Tasks;
using Portal.ApiKeys.Responses;
using Portal.Common;

namespace Portal.ApiKeys
{
    /// <summary>
    /// Claims are addressed by name, not by id, in Delete and Get.
    /// </summary>
    public interface IClaimsClient
    {
        /// <summary>
        /// Создать привилегию
        /// </summary>
        /// <param name="request">Данные для создания привилегии</param>
        /// <exception cref="AggregateException" />
        Task<OperationResult> CreateAsync(CreateClaimRequest request, TimeSpan? timeout = default);

        /// <summary>
        /// Изменить привилегию
        /// </summary>
        /// <exception cref="AggregateException" />
        Task<OperationResult> PatchAsync(PatchClaimRequest request, TimeSpan? timeout = default);

        /// <summary>
        /// Удалить привилегию
        /// </summary>
        /// <param name="claim">Имя привелегии для удаления</param>
        /// <exception cref="AggregateException" />
        Task<OperationResult> DeleteAsync(string claim, TimeSpan? timeout = default);

        /// <summary>
        /// Получить информацию о привилегии
        /// </summary>
        /// <param name="claim">Имя привелегии для получения</param>
        /// <exception cref="AggregateException" />
        Task<OperationResult<ClaimDto>> GetAsync(string claim, TimeSpan? timeout = default);

        /// <summary>
        /// Найти привилегии по фильтру
        /// </summary>
        /// <exception cref="AggregateException" />
        Task<OperationResult<SearchResponse<ClaimDto>>> SearchAsync(SearchClaimsRequest request,
            TimeSpan? timeout = default);
    }
}
