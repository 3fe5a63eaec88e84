/*
 * Body for publishing a poll, naming the channel, which must be present.
 */
using System.ComponentModel.DataAnnotations;

namespace TelnoVik.Talk.Polls.Api.Models;

public class PollPublishRequest
{
    [Required]
    public string ChannelId { get; set; }
}
