/*
 * Wraps a phone number, keeping both the input and a normalized form, and derives the display,
 * dialing and search forms from the normalized one. Normalization removes spaces, brackets and
 * hyphens and turns Russian national forms into +7 numbers. A number without a leading plus is
 * treated as inner. Format picks one output according to the format chosen at construction.
 * ProxyInfo only holds two string values.
 */
namespace Talk.Platform.Common;

public readonly struct PhoneNumber
{
    public MobileNumberFormat MobileNumberFormat { get; init; }

    /// <summary>
    /// For example, "8 (912) 345-67-89" becomes "89123456789", then "+79123456789"; "79123456789"
    /// and "9123456789" also become "+79123456789". Null or empty input is returned unchanged.
    /// </summary>
    public static string Normailze(string phoneNumber)
    {
        if (string.IsNullOrEmpty(phoneNumber))
        {
            return phoneNumber;
        }

        phoneNumber = string.Join("", phoneNumber.Trim().Split(' ', '(', ')', '-'));

        if (phoneNumber.Length == 0)
        {
            return phoneNumber;
        }
        
        if (phoneNumber.StartsWith('+'))
        {
            return phoneNumber;
        }

        if (phoneNumber[0] == '8' && phoneNumber.Length == 11)
        {
            return "+7" + phoneNumber[1..];
        }

        // Any other number starting with 7 is returned as is and never reaches the 10-digit rule,
        // so "7123456789" stays without a prefix.
        if (phoneNumber[0] == '7')
        {
            return phoneNumber.Length != 11 ? phoneNumber : "+" + phoneNumber;
        }

        if (phoneNumber.Length == 10)
        {
            return "+7" + phoneNumber;
        }

        return phoneNumber;
    }

    /// <summary>
    /// Returns null for empty input instead of hitting the constructor's exception.
    /// </summary>
    public static PhoneNumber? From(string phoneNumber)
    {
        if (string.IsNullOrEmpty(phoneNumber))
        {
            return null;
        }

        return new PhoneNumber(phoneNumber, MobileNumberFormat.ForDealer);
    }

    public PhoneNumber(string phoneNumber, MobileNumberFormat format = MobileNumberFormat.ForDealer)
    {
        if (string.IsNullOrEmpty(phoneNumber))
        {
            throw new ArgumentException("Пустой номер телефона");
        }

        MobileNumberFormat = format;
        AsIs = phoneNumber;
        Normalized = Normailze(phoneNumber);
    }

    public string AsIs { get; }

    public string Normalized { get; }

    public override string ToString()
    {
        // For example, "8 912 345 67 89" prints as "8 912 345 67 89 [+79123456789]".
        return AsIs == Normalized ? Normalized ?? "" : $"{AsIs} [{Normalized}]";
    }

    // Номер во внутреннем формате (для внутренних звонков например)
    public bool IsInner => !Normalized.StartsWith('+');

    // Россия
    public bool IsRussian => Normalized.StartsWith("+7");

    // Номер в формате РФ
    public string AsRussian => IsRussian ? "8" + Normalized[2..] : throw new InvalidOperationException("Номер не в российском формате");

    // Номер в международном формате
    // просто убираем плюс
    public string AsInternational => !IsInner ? Normalized[1..] : throw new InvalidOperationException("Номер во внутренем формате");

    /// <summary>
    /// Each branch checks the precondition of the property it reads, so this never throws: the
    /// 8-form for Russian numbers, no plus for other international numbers, and the input for inner
    /// ones.
    /// </summary>
    public string AsLegacy =>
        IsRussian
            ? AsRussian
            : !IsInner
                ? AsInternational
                : AsIs;

    /// <summary>
    /// Как набирать этот номер телефона в звонилке
    /// </summary>
    public string ForDialer
    {
        // A 10-digit normalized number only remains when it starts with 7, so "7123456789" dials
        // as "87123456789".
        get
        {
            if (Normalized.StartsWith("+7"))
            {
                return "8" + Normalized[2..];
            }

            return Normalized.StartsWith("7") && Normalized.Length == 11
                ? "8" + Normalized[1..]
                : Normalized.Length == 10
                    ? "8" + Normalized
                    : Normalized;
        }
    }

    public string Format()
    {
        // Unknown enum values fall back to the input; International returns the normalized form
        // for inner numbers instead of throwing.
        return MobileNumberFormat switch
        {
            MobileNumberFormat.ForDealer => ForDialer,
            MobileNumberFormat.International => IsInner ? Normalized : AsInternational,
            MobileNumberFormat.Normalized => Normalized,
            _ => AsIs
        };
    }

    /// <summary>
    /// "8 912 345-67-89" yields itself, "+79123456789", "89123456789" and "79123456789"; duplicates
    /// are skipped, so there are at most four.
    /// </summary>
    public IReadOnlyCollection<string> GetSearchVariants()
    {
        var result = new List<string>(4) { AsIs };

        Add(result, Normalized);

        if (IsRussian)
        {
            Add(result, AsRussian);
        }

        if (!IsInner)
        {
            Add(result, AsInternational);
        }

        return result;
    }

    private void Add(List<string> result, string phoneNumber)
    {
        if (!result.Contains(phoneNumber))
        {
            result.Add(phoneNumber);
        }
    }
}

public class ProxyInfo
{
    public string IsViaProxy { get; init; }
    public string IsViaTor { get; init; }
}
