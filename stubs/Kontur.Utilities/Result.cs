// Stand-in for Kontur.IDevOps.Core.Result: a value or an error.
namespace Kontur.IDevOps.Core.Result;

public class ResultError
{
    public ResultError(string? id, string? message)
    {
        Id = id;
        Message = message;
    }

    public string? Id { get; }
    public string? Message { get; }

    public override string ToString() => $"{nameof(Id)}: {Id}, {nameof(Message)}: {Message}";
}

public class Result<T, TError> where TError : ResultError
{
    private readonly T? value;
    private readonly TError? error;

    private Result(T? value, TError? error)
    {
        this.value = value;
        this.error = error;
    }

    public static Result<T, TError> Success(T value) => new(value, null);

    public static Result<T, TError> Error(TError error) => new(default, error ?? throw new ArgumentNullException(nameof(error)));

    public bool HasError => error != null;

    public T? ValueOrDefault() => value;

    public TError? ErrorOrDefault() => error;

    public override string ToString() => HasError ? $"Error({error})" : $"Success({value})";
}
