namespace TelnoVik.Talk.Platform.Billing.Abonents.Models;

/// <param name="Id">Идентификатор абонента</param>
/// <param name="Type">Тип абонента</param>
/// <param name="InnKpp">ИНН и КПП абонента; может быть не указан (null)</param>
/// <param name="Name">Наименование</param>
public record Abonent(Guid Id, AbonentType Type, InnKpp InnKpp, string Name);

/// <summary>
/// ИНН и необязательный КПП.
/// </summary>
public record InnKpp(string Inn, string? Kpp = null);
