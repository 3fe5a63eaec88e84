/*
 * Names the string IDs of portal permissions, one member per service or feature. IPermissionSet
 * exposes an instance as Ids. Its HasPermission and AccessPeriod methods take such an ID as
 * resourceId. Most members return a single ID. The List<string> members return several IDs for one
 * feature, and FormPack gives an ID for a pack number.
 */
using System.Collections.Generic;

namespace Portal.DataModel.Permissions
{
    public interface IPermissionId
    {
        string DCWithFNS();
        string Kopf_2ndfl();
        string SpecialTaxModesPacket();
        string IndividualEntrepreneurPacket();
        string CommonTaxesPacket();
        string AccountingReportsPacket();
        string ExtraFormsPacket();
        string IndividualEntrepreneurEmployerPacket();
        string UDCWithFNS();
        string UDCWithOthers();
        string ION();
        string ZeroReports();
        string DCWithMVD();
        string DCWithStatistic();
        string UDCWithStatistic();
        string BKSalary();
        string BKOptimal();
        /// <summary>
        /// Returns several IDs rather than one, as UorSalary, UorOptimal, ModifierKeForOb and
        /// Expert also do.
        /// </summary>
        List<string> BKIntegrationWithKE();
        List<string> UorSalary();
        List<string> UorOptimal();
        List<string> ModifierKeForOb();
        string Uor();
        string RegSubOrgs();
        string MaxSubOrgsCount();
        string RegSubOrgsByUser();
        string DCWithPFR();
        string DCWithPFRF3();
        string DCWithPFRPS();
        string UDCWithPFR();
        string WebAccess();
        string Egrul();
        string FocusTrafficLight();
        string DCWithFST();
        string DCWithAlcho();
        string UDCWithRTN();
        string AlcoReviseNumberOfInns();
        string AlcoReviseForms();
        string DCWithRar();
        string AlcoOrgCellNumber();
        string AlcoPusher();
        string AlcoSign();
        string AlcoLoad();
        string AlcoSupport();
        string UDCWithEC();
        string Kopf();
        string Kopf_ExternIntegration();
        List<string> Expert();
        string RpnEditForm();
        string EncryptDCsForAdmin();
        string AllowChooseCertificatesForOrgs();
        string ExternDemoAccess();
        string ImportantSms();
        string HelpfulSms();
        string ClientCabinet();
        string AvailableUsers(); // Количество сотрудников, которым можно дать доступ в Портал
        string AdditionalUsers(); // Количество дополнительных сотрудников, которые можно передать на коробочное обслуживание
        string ClientCabinetClientWithKeAccessCount(); // Количество пользователей для ЛКДО, которым можно выдать доступ в выделенный продукт
        string DeferredSendingReports();
        /// <summary>
        /// This is the only member that takes an argument, so it gives one ID per form pack.
        /// IPermissionSet.GetAllowedFormPacks returns pack numbers as int values.
        /// </summary>
        string FormPack(int packNumber);
    }
}
