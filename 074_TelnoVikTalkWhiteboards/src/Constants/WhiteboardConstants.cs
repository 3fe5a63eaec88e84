namespace TelnoVik.Talk.Whiteboards.Constants;

public static class WhiteboardConstants
{
    /// <summary>Количество записей OperationLog, которые Whiteboard-сервько загружает за раз для одного доменного пользователя.</summary>
    public const int DomainOperationsTakeLimit = 1000;

    /// <summary>Количество параллельных запросов, которые делает Whiteboard-сервис при обновлении профилей доменных пользоватлей.</summary>
    public const int DomainOperationsDegreeOfParallelism = 3;

    /// <summary>
    /// The limit on the length of element strings, 6000 characters.
    /// </summary>
    public const int ElementsStringLengthLimit = 6000;

    /// <summary>
    /// Ids of email templates. Each one must match a template that is registered with the mail
    /// sender.
    /// </summary>
    public const string GrantAccessNotifyTemplateId         = "talk-whiteboards-grant-access";
    public const string LinkAccessChangedTemplateId         = "talk-whiteboards-link-access-changed";
    public const string AccessRequestedTemplateId           = "talk-whiteboards-access-requested";
    public const string AccessRequestRejectedTemplateId     = "talk-whiteboards-access-request-rejected";
    public const string LicensesNotDistributedTemplateId    = "talk-whiteboards-licenses-not-distributed";
    public const string LicensesRevokedTemplateId           = "talk-whiteboards-licenses-revoked";
    /// <summary>
    /// This value ends with a space, and the space is part of the template id.
    /// </summary>
    public const string UpgradeOfferTemplateId              = "talk-whiteboards-upgrade-offer ";
}
