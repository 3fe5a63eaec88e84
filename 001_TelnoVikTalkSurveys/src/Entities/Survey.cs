/*
 * Defines a survey owned by one domain, with its link, how often it may be shown, its active
 * period and a published flag. Only the published flag can change after construction.
 */
using System;

using Backyard.Data;

using TelnoVik.Talk.Surveys.Entities.Configuration;

namespace TelnoVik.Talk.Surveys.Entities;

public class Survey : IHasPrimaryKey<string>
{
    public required string       Id         {get; init;}
    public required string       DomainId   {get; init;}
    public required string       Name       {get; init;}
    public required string       Url        {get; init;}
    /// <summary>
    /// Not marked required, so an unset value is 0, which matches no SurveyFrequency member;
    /// SurveysService.GetPostMeetingSurvey then throws ArgumentOutOfRangeException for it.
    /// </summary>
    public          SurveyFrequency Frequency  {get; init;}
    public required SurveyPeriod Period     {get; init;}
    public          bool         IsPublished{get; set;}

    public void Publish()   => IsPublished = true;
    public void Unpublish() => IsPublished = false;
}

public class SurveyPeriod
{
    public DateTime StartDate {get; init;}
    public DateTime EndDate   {get; init;}
}

/// <summary>
/// Numbering starts at 1, but SurveyMap stores members by name, so the numbers never reach the
/// database.
/// </summary>
public enum SurveyFrequency
{
    EveryMeeting = 1,
    OncePerDay,
    OncePerWeek,
    OncePerMonth,
    OncePerQuarter,
}
