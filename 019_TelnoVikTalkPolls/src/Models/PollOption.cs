/*
 * A single poll choice with an id, text, an order number and a correct-answer flag. All setters
 * are private, so the values are fixed once Create builds the option.
 */
using JetBrains.Annotations;

using MongoDB.Bson.Serialization.Attributes;

namespace TelnoVik.Talk.Polls.Models;

public class PollOption
{
    private PollOption(string id, string text, int order, bool isCorrectAnswer)
    {
        Id = id;
        Text = text;
        Order = order;
        IsCorrectAnswer = isCorrectAnswer;
    }

    //СЕРВЕР НЕ ДОЛЖЕН ГЕНЕРИТЬ ID ДОЧЕРНИМ СУЩНОСТЯМ
    public string Id { get; private set; }

    public string Text { get; private set; }

    public int Order { get; private set; }

    public bool IsCorrectAnswer { get; private set; }

    /// <summary>
    /// The id is taken from the caller as is. Poll.IsCorrectAnswer matches on it with
    /// FirstOrDefault, so with duplicate ids only the first match is read.
    /// </summary>
    [PublicAPI]
    public static PollOption Create(string id, string text, int order, bool isCorrectAnswer) =>
        new(id, text, order, isCorrectAnswer);
}
