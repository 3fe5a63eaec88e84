/*
 * Splits a large batch read into groups of at most 100 IDs and sends them concurrently through
 * BatchGetAsync. It then merges the results into one list, or returns the first failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Portal.Common;

namespace Portal.BillingAccounts
{
    public static class BillingAccountExtension
    {
        public static async Task<OperationResult<IList<Account>>> SplitBatchGetAsync(this IBillingAccountClient billingAccountClient, [NotNull]Guid[] accountIds, TimeSpan? timeout = null, 
            string sessionId = null)
        {
            // Каждый запрос на billing-accounts возвращает максимум 100 элементов
            var limit = 100;
            OperationResult<IList<Account>> result;
            // Exactly 100 IDs still go as one request; only 101 or more trigger splitting.
            if (accountIds.Length > limit)
            {
                result = await InternalSplitBatchGetAsync(billingAccountClient, accountIds, timeout, sessionId).ConfigureAwait(false);
            }
            else
            {
                result = await billingAccountClient.BatchGetAsync(accountIds, timeout, sessionId).ConfigureAwait(false);
            }

            return result;
        }

        private static async Task<OperationResult<IList<Account>>> InternalSplitBatchGetAsync(IBillingAccountClient billingAccountClient, [NotNull]Guid[] accountIds, TimeSpan? timeout, string sessionId = null)
        {
            var limit = 100;
            // Rounds up so that a partial last batch is kept: 250 IDs give 3 batches of 100, 100
            // and 50.
            var countBatch = (int)Math.Ceiling((double)accountIds.Length / limit);

            var tasks = new Task<OperationResult<IList<Account>>>[countBatch];
            for (int i = 0; i < countBatch; i++)
            {
                var batch = accountIds.Skip(i * limit).Take(limit).ToArray();
                // Every batch request is started before any is awaited, so they run concurrently.
                // An exception from any task propagates out of WhenAll.
                tasks[i] = billingAccountClient.BatchGetAsync(batch, timeout, sessionId);
            }
            await Task.WhenAll(tasks).ConfigureAwait(false);
            //ищем ошибки
            var errorResponse = tasks.Select(x => x.Result).FirstOrDefault(x => !x.IsSuccessful());
            if (errorResponse != null)
            {
                return new OperationResult<IList<Account>>(errorResponse, null);
            }
         
            var responseItems = tasks.SelectMany(x => x.Result.Response).ToList();
            // Accounts are concatenated in batch order, and the last batch's result object
            // supplies the status for the whole operation.
            return new OperationResult<IList<Account>>(tasks.Last().Result, responseItems);
        }
    }
}
