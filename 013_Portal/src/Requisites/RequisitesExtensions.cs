using System;
using System.Linq;
using Portal.Common;

namespace Portal.Requisites
{
    public static class RequisitesExtensions
    {
        public static Requisites GetRequisitesFromJsonString(this string jsonString)
        {
            return JsonSerializer.Instance.Deserialize<Requisites>(jsonString);
        }

        public static string ToJson(this Requisites requisites)
        {
            return JsonSerializer.Instance.Serialize(requisites);
        }

        /// <summary>
        /// Проверяет, содержаться в Requisites юридические реквизиты
        /// </summary>
        public static bool ContainsLegalRequisites(this Requisites requisites)
        {
            // Both lists are read again for each key; the result is true if any single key is in
            // the list.
            return requisites.Keys.Any(p => BaseRequisites.GetLegalOrganizationRequisites().Contains(p));
        }

        /// <summary>
        /// Проверяет, содержаться в Requisites реквизиты индивидуального предпринимателя.
        /// </summary>
        public static bool ContainsIndividualRequisites(this Requisites requisites)
        {
            return requisites.Keys.Any(p => BaseRequisites.GetIndividualOrganizationRequisites().Contains(p));
        }

        /// <summary>
        /// Метод возвращает длину строки с реквизитами.
        /// Формула вычисления:
        /// Сумма всех пар ключей и значений + 3 (знак '/' разделяет реквизиты) + 3 (знак '=' между реквизитом и значением) * кол-во кол-во реквизитов
        /// </summary>
        public static long GetStringsLength(this Requisites requisites)
        {
            long resultLength = 0;
            foreach (var keyValuePair in requisites)
            {
                // Each pair adds 6 on top of its key and value lengths: 3 for the '/' separator
                // and 3 for the '='. For example, key "a" with value "bc" gives 1+2+6=9. A null
                // value throws.
                resultLength += keyValuePair.Key.Length + keyValuePair.Value.Length + 6;
            }
            return resultLength;
        }
    }
}
