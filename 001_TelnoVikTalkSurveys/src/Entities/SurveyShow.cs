/*
 * Records that a survey was shown to a user. The removal fields support soft deletion through
 * IRemovableEntity instead of deleting documents.
 */
using System;

using Backyard.Data;

using TelnoVik.Talk.MongoDb.Extensions.Entities;
using TelnoVik.Talk.Surveys.Entities.Configuration;

namespace TelnoVik.Talk.Surveys.Entities;

public class SurveyShow : IHasPrimaryKey<string>, IRemovableEntity
{
    /// <summary>
    /// Left optional because SurveyShowsMap generates the ObjectId when the record is inserted.
    /// </summary>
    public string   Id           {get; init;}
    public required string   DomainId   {get; init;}
    public required string   SurveyId   {get; init;}
    public required string   UserKey    {get; init;}
    public          DateTime ShowDate   {get; init;}
    public          bool     IsRemoved  {get; set;}
    public          DateTime? RemovedDate {get;set; }
    public          string? RemovedByUserId { get; set; }
}
