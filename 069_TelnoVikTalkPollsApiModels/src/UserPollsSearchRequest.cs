/*
 * Paging and filters for a poll search: Skip is at least 0, Take runs from 1 to 100 with a default
 * of 10, and text filters are at most 128 characters.
 */
using System.ComponentModel.DataAnnotations;

using Talk.Platform.Common.Attributes;

namespace TelnoVik.Talk.Polls.Api.Models;

public record UserPollsSearchRequest([NonNegative] int Skip = 0, [Range(minimum: 1, maximum: 100)] int Take = 10, [MaxLength(128)] string? Query = null, [MaxLength(128)] string? RoomName = null, bool OnlyUnpublished = false);
