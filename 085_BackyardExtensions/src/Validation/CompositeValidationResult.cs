using System.ComponentModel.DataAnnotations;

namespace Backyard.Extensions.Validation;

/// <summary>
/// Предоставляет результат валидации, инкапсулирующий несколько вложенных результатов проверки (композитный паттерн).
/// </summary>
/// <param name="errorMessage">Общее сообщение об ошибке для группы результатов.</param>
/// <param name="memberNames">Имена свойств, к которым относится данный результат.</param>
public sealed class CompositeValidationResult(string errorMessage, IEnumerable<string>? memberNames)
    : ValidationResult(errorMessage, memberNames)
{
    /// <summary>
    /// Инициализирует результат валидации только с общим сообщением об ошибке.
    /// </summary>
    /// <param name="errorMessage">Общее сообщение об ошибке для группы результатов.</param>
    public CompositeValidationResult(string errorMessage) : this(errorMessage, null)
    {
    }

    /// <summary>
    /// Получает исчерпывающий список всех вложенных результатов валидации.
    /// </summary>
    public IReadOnlyCollection<ValidationResult> Results => _results;

    /// <summary>
    /// Nested results are kept in insertion order; the list starts empty and only AddResult fills
    /// it, so a result with no nested entries is possible.
    /// </summary>
    private readonly List<ValidationResult> _results = [];

    /// <summary>
    /// Добавляет отдельный результат валидации в составную структуру.
    /// </summary>
    /// <param name="validationResult">Объект результата валидации.</param>
    public void AddResult(ValidationResult validationResult) => _results.Add(validationResult);
}
