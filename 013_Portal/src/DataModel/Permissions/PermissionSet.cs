using System.Collections.Generic;
using System.Linq;

namespace Portal.DataModel.Permissions
{
    /// <summary>
    /// PermissionSet хранит доступы, в том числе до подсистем, и предоставляет методы для работы с ними
    /// </summary>
    public class PermissionSet : IPermissionSet
    {
        private static readonly PermissionId ids = new PermissionId();
        private readonly Dictionary<string, ServiceInfo> userPermissions;

        /// <summary>
        /// Создание PermissionsSet
        /// </summary>
        /// <param name="userPermissions">Доступы, для пользователя</param>
        /// <param name="abonentPermissions">Доступы для абонента</param>
        public PermissionSet(Dictionary<string, ServiceInfo> userPermissions,
            Dictionary<string, ServiceInfo> abonentPermissions)
        {
            // The user dictionary is modified in place below, so the caller's dictionary changes
            // too.
            this.userPermissions = userPermissions;
            // Добавляем доступы из личного кабинета абонента
            if (HasPermission(ids.RegSubOrgs()))
            {
                // The subscriber's organisation limit replaces the user's only when the user
                // already has "8" and the subscriber has "8" allowed and a "8.1" record.
                if (abonentPermissions.ContainsKey(ids.RegSubOrgs())
                    && abonentPermissions[ids.RegSubOrgs()].IsAllowed()
                    && abonentPermissions.ContainsKey(ids.MaxSubOrgsCount()))
                {
                    if (this.userPermissions.ContainsKey(ids.MaxSubOrgsCount()))
                        this.userPermissions[ids.MaxSubOrgsCount()] = abonentPermissions[ids.MaxSubOrgsCount()];
                    else
                        this.userPermissions.Add(ids.MaxSubOrgsCount(), abonentPermissions[ids.MaxSubOrgsCount()]);
                }
            }

            // Эти доступы берутся только с уровня абонента
            List<string> serviceNames = new List<string>
            {
                                ids.Kopf(),
                                ids.Kopf_2ndfl(),
                                ids.Kopf_ExternIntegration(),

                                ids.EncryptDCsForAdmin(),
                                ids.AllowChooseCertificatesForOrgs(),
                                ids.FocusTrafficLight(),

                                ids.ZeroReports(),

                                ids.ConnectorCorp(),
                
                                ids.RpnOrgCountReporting(),
                                
                                ids.ImportantSms(),
                                ids.HelpfulSms(),

                                ids.DCWithMVD(),

                                ids.AvailableUsers(),
                                ids.AdditionalUsers(),
                                
                                ids.ObTariff(),
                                ids.ObTariffTestDrive(),

                                ids.MasTariff(),
                                ids.MasTariffMaximal(),
                                ids.MasTariffTestDrive(),

                                ids.Autoion(),
                                ids.ClientCabinet(),
                                ids.DemandTable(),
                                ids.Firm(),

                                ids.PkdTariff(),
                                ids.PkdTariffLite(),
                                ids.PkdTariffBase(),
                                ids.PkdTariffPlus(),
                                ids.PkdTariffOld(),
                                ids.PkdTariffOldAndFunds(),
                                ids.PkdTariffPremium(),
                                ids.PkdTariffOldTransactionSending(),

                                ids.Planner(),

                                ids.Uor(), ids.BKSalary(), ids.BKOptimal(),

                                ids.ClientCabinetClientWithKeAccessCount(),
                                ids.WorkspaceAbonent(),
                                ids.DeferredSendingReports()
                            };

            serviceNames.AddRange(ids.Expert());
            serviceNames.AddRange(ids.BKIntegrationWithKE());
            serviceNames.AddRange(ids.UorSalary());
            serviceNames.AddRange(ids.UorOptimal());
            serviceNames.AddRange(ids.ModifierKeForOb());

            // Every listed identifier is dropped from the user rights first, so a user-level value
            // never survives; it is put back only if the subscriber has it allowed now.
            foreach (string serviceName in serviceNames)
            {
                this.userPermissions.Remove(serviceName);

                if (!abonentPermissions.ContainsKey(serviceName))
                {
                    continue;
                }

                ServiceInfo serviceInfo = abonentPermissions[serviceName];
                // A subscriber record that is present but disabled, deleted or out of date leaves
                // the identifier absent.
                if (serviceInfo.IsAllowed())
                    this.userPermissions[serviceName] = serviceInfo;
            }
        }

        public IPermissionId Ids => ids;

        /// <summary>
        /// Получение флага ServiceInfo запрошенного разрешения
        /// </summary>
        /// <param name="key">Идентификатор запрашиваемого флага</param>
        /// <returns>ServiceInfo - в случае успешного выполнения запроса</returns>
        public ServiceInfo Get(string key)
        {
            return userPermissions.ContainsKey(key)
                       ? userPermissions[key]
                       : null;
        }

        /// <summary>
        /// Проверка доступа к подсистеме
        /// </summary>
        /// <param name="resourceId">Идентификатор подсистемы</param>
        /// <returns>true  - в случае наличия доступа</returns>
        public bool HasPermission(string resourceId)
        {
            ServiceInfo serviceInfo = Get(resourceId);
            // Access also needs every ancestor: "1.101" requires "1.101", then "1".
            return serviceInfo != null && serviceInfo.IsAllowed() && IsParentAllowTo(resourceId);
        }

        /// <summary>
        /// Проверка доступа к подсистеме с возможностью не учитывать родительскую услугу
        /// </summary>
        /// <param name="resourceId">Идентификатор подсистемы</param>
        /// <param name="ignoreParentService">true - не проверять доступ к родительской услуге</param>
        /// <returns>true  - в случае наличия доступа</returns>
        public bool HasPermission(string resourceId, bool ignoreParentService)
        {
            ServiceInfo serviceInfo = Get(resourceId);
            return serviceInfo != null && serviceInfo.IsAllowed() && (ignoreParentService || IsParentAllowTo(resourceId));
        }

        /// <summary>
        /// Получение разрешённого количества организаций, с которыми может работать пользователь, в виде целого числа.
        /// Здесь возможно возвращение 0 - если доступ есть, но не проинициализирован, либо не полностью инициализирован.
        /// </summary>
        /// <returns>Количество доступных организаций</returns>
        public int MaxSubOrgsCount()
        {
            return GetAvailableCountOrZero(ids.MaxSubOrgsCount());
        }

        /// <summary>
        /// Получение записанного в информацию о доступе количества организаций, с которыми может работать пользователь
        /// </summary>
        /// <returns>Число, если оно имеется, иначе 0</returns>
        public int StoredMaxSubOrgsCount()
        {
            ServiceInfo permission = Get(ids.MaxSubOrgsCount());
            int ret;
            // Unlike MaxSubOrgsCount, this reads the stored number even when the permission is not
            // allowed or its parent is off.
            return (permission != null && int.TryParse(permission.Extend, out ret)) ? ret : 0;
        }

        public int ClientCabinetClientWithKeAccessCount()
        {
            return GetAvailableCountOrZero(ids.ClientCabinetClientWithKeAccessCount());
        }

        private int GetAvailableCountOrZero(string permissionId)
        {
            var permission = Get(permissionId);
            // Returns 0 both for no access and for an Extend that is not an integer, so 0 does not
            // tell the two apart.
            if (permission == null || !HasPermission(permissionId))
                return 0;

            int serviceLimit;
            return int.TryParse(permission.Extend, out serviceLimit) ? serviceLimit : 0;
        }

        /// <summary>
        /// Получение периода действия разрешения
        /// </summary>
        /// <param name="resourceId">Идентификатор разрешения</param>
        /// <returns></returns>
        public PermissionPeriod AccessPeriod(string resourceId)
        {
            ServiceInfo serviceInfo = Get(resourceId);
            // A missing record gives the Closed period rather than null.
            return serviceInfo == null
                       ? PermissionPeriod.Closed
                       : new PermissionPeriod(serviceInfo.Begin, serviceInfo.End);
        }

        /// <summary>
        /// Получение массива разрешений (кроме лимита доп. организаций)
        /// </summary>
        /// <returns>Массив названий разрешений</returns>
        public string[] AllowedServices()
        {
            var permissions = new List<string>(userPermissions.Count);
            foreach (var item in userPermissions.Keys)
            {
                // The organisation limit is a number, not a service, so it is left out of the
                // list.
                if (HasPermission(item) && item != ids.MaxSubOrgsCount())
                    permissions.Add(item);
            }

            return permissions.ToArray();
        }

        /// <summary>
        /// Получение списка доступных наборов форм в рамках услуги 1.ХХХ
        /// </summary>
        /// <returns>Массив номеров разрешённых наборов</returns>
        public int[] GetAllowedFormPacks()
        {
            // No pack is returned unless "1" itself is allowed.
            if (HasPermission(Ids.DCWithFNS()) == false)
                return new int[] { };

            var permissions = new List<int>(userPermissions.Count);
            // Перебор разрешенных услуг в поисках наборов форм
            foreach (var item in userPermissions)
            {
                // Only the record itself is checked here; parent "1" was checked above.
                if (!item.Value.IsAllowed())
                    continue;

                if (!item.Key.StartsWith("1."))
                    continue;
                int value;
                // Keys like "1.1" give 1 and are skipped; non-numeric tails such as "1.1.5" become
                // 0 and are skipped too.
                if (!int.TryParse(item.Key.Substring(2), out value))
                    value = 0;
                if (value >= 100)
                    permissions.Add(value);
            }

            return permissions.ToArray();
        }

        /// <summary>
        /// Example: "7.21.1" gives "7.21"; "7" has no dot and gives null.
        /// </summary>
        private static string GetParentId(string resourceId)
        {
            var dotPosition = resourceId.LastIndexOf('.');
            if (dotPosition == -1) return null;
            return resourceId.Substring(0, dotPosition);
        }

        /// <summary>
        /// Recurses up the dotted path until a top-level identifier is reached.
        /// </summary>
        private bool IsParentAllowTo(string resourceId)
        {
            var parentId = GetParentId(resourceId);
            if (string.IsNullOrEmpty(parentId)) return true;
            return HasPermission(parentId);
        }
    }
}
