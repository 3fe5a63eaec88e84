/*
 * Selects which date field GetPollsParams uses as its OrderField.
 */
namespace TelnoVik.Talk.Polls.Models;

public enum PollOrderField
{
    PublishDate,
    CreatedDate
}
