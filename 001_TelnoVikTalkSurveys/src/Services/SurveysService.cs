/*
 * Stores surveys and their shows through two repositories, and decides whether a user should see
 * the domain's published survey after a meeting. GetPostMeetingSurvey finds the active published
 * survey, through a per-domain cache, then compares the user's latest non-removed show with the
 * survey's frequency. Showing is not recorded here; callers must call Create(SurveyShow)
 * themselves. Unpublish soft-removes every show of the survey, so a later republish starts every
 * user's interval afresh. Publish, Unpublish and Update do not touch the cache, so
 * GetPostMeetingSurvey may return the old state until CacheTtl expires.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Backyard.Data;
using Backyard.Data.Extensions;

using Microsoft.Extensions.Logging;

using MongoDB.Driver;

using TelnoVik.Talk.Common;
using TelnoVik.Talk.Common.Configuration;
using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.DistributedCache.Abstractions;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.Entities;
using TelnoVik.Talk.MongoDb.Extensions.Extensions;
using TelnoVik.Talk.Surveys.Entities;

namespace TelnoVik.Talk.Surveys.Services;

public class SurveysService : ISurveysService
{
    public SurveysService(
        IExtendedRepository<Survey>     surveysRepository,
        IExtendedRepository<SurveyShow> surveyShowsRepository,
        ITalkInMemoryCache              cache)
    {
        this._surveysRepository     = surveysRepository;
        this._surveyShowsRepository = surveyShowsRepository;
        this._cache                 = cache;
    }

    public async Task<Survey> Create(Survey survey)
    {
        // A false result from TryAdd is treated as a survey that already exists.
        if (!await _surveysRepository.TryAdd(survey))
            throw new ConflictException(ErrorCodes.Surveys.SurveyAlreadyExists, "Опрос уже существует в пространстве", LogLevel.Warning);
        return survey;
    }

    public async Task<Survey> Get(string id, string domainId)
    {
        // Filtering on DomainId too means an Id from another domain is reported as not found.
        var survey = await _surveysRepository.GetAll().FirstOrDefaultAsync(s => s.Id == id && s.DomainId == domainId);
        if (survey == null)
            throw new NotFoundException(ErrorCodes.Common.EntityNotFound, "Опрос не найден");

        return survey;
    }

    /// <summary>
    /// The TryAdd result is not checked, so a show that is not added raises no error.
    /// </summary>
    public Task Create(SurveyShow surveyShow) => _surveyShowsRepository.TryAdd(surveyShow);

    public async Task<Survey?> GetPostMeetingSurvey(string domainId, string userKey)
    {
        var publishedSurvey = await GetPublishedSurvey(domainId);
        if (publishedSurvey == null)
            return null;

        // Only the newest non-removed show for this user and survey decides the answer.
        var surveyShow = await _surveyShowsRepository.GetAll()
                                                     .Where(s => s.DomainId == domainId
                                                              && s.UserKey == userKey
                                                              && s.SurveyId == publishedSurvey.Id)
                                                     .ExcludeRemoved()
                                                     .OrderByDescending(s => s.ShowDate)
                                                     .FirstOrDefaultAsync();
        if (surveyShow == null)
            return publishedSurvey;

        var nowDate = DateTime.UtcNow;

        // Comparisons are strict: with OncePerWeek, a show 8 days ago gives ShowDate+7 earlier
        // than now, so the survey is returned, while a show 6 days ago, or exactly 7, returns
        // null.
        return publishedSurvey switch
        {
            {Frequency: SurveyFrequency.EveryMeeting} => publishedSurvey,
            {Frequency: SurveyFrequency.OncePerDay}   => surveyShow.ShowDate.AddDays(1) < nowDate ? publishedSurvey : null,
            {Frequency: SurveyFrequency.OncePerWeek}  => surveyShow.ShowDate.AddDays(7) < nowDate ? publishedSurvey : null,
            {Frequency: SurveyFrequency.OncePerMonth} => surveyShow.ShowDate.AddDays(OneMonthDays) < nowDate ? publishedSurvey : null,
            {Frequency: SurveyFrequency.OncePerQuarter} => surveyShow.ShowDate.AddDays(ThreeMonthsDays) < nowDate ? publishedSurvey : null,
            _                                           => throw new ArgumentOutOfRangeException()
        };
    }

    public async Task<Survey> Update(Survey newSurveyState)
    {
        var survey = await Get(newSurveyState.Id, newSurveyState.DomainId);
        // Only the URL is locked while published. The stored document is replaced by
        // newSurveyState, so its IsPublished value also comes from the caller.
        if (survey.IsPublished && survey.Url != newSurveyState.Url)
            throw new BadRequestException(ErrorCodes.Surveys.SurveyPublished, "Нельзя изменять адрес у опубликованного опроса", LogLevel.Warning);

        await _surveysRepository.UpdateAsync(newSurveyState);
        return newSurveyState;
    }

    public async Task<Survey> Publish(string surveyId, string domainId)
    {
        var survey = await Get(surveyId, domainId);

        survey.Publish();
        await _surveysRepository.UpdateAsync(survey);

        return survey;
    }

    public async Task<Survey> Unpublish(string surveyId, string domainId, string userId)
    {
        var survey = await Get(surveyId, domainId);
        survey.Unpublish();
        await _surveysRepository.UpdateAsync(survey);
        // The survey is saved as unpublished before its shows are soft-removed.
        await RemoveSurveyShows(surveyId, domainId, userId);

        return survey;
    }

    public async Task<Survey[]> Get(string domainId) => await _surveysRepository.GetAll().Where(s => s.DomainId == domainId).ToArrayAsync();

    private async Task RemoveSurveyShows(string surveyId, string domainId, string userId)
    {
        // Matches shows of this survey in this domain that are not yet removed, so already removed
        // shows keep their original removal date and user.
        var filter = Builders<SurveyShow>.Filter.Where(surveyShow => surveyShow.DomainId == domainId
                                                                  && surveyShow.SurveyId == surveyId)
                                         .ExcludeRemoved();

        var update = Builders<SurveyShow>.Update.Set(x => x.IsRemoved, true)
                                         .Set(x => x.RemovedDate, DateTime.UtcNow)
                                         .Set(x => x.RemovedByUserId, userId);

        await _surveyShowsRepository.TryUpdateMany(filter, update);
    }

    private async Task<Survey?> GetPublishedSurvey(string domainId)
    {
        // One cache entry per domain.
        var key      = $"published_survey_{domainId}";
        var value    = await _cache.TryGet<Survey>(key);
        if (value.HasValue)
            return value.Value;

        var nowDate         = DateTime.UtcNow;
        // Both period bounds are exclusive. If several published surveys are active at once, which
        // one comes back is not fixed by any ordering.
        var publishedSurvey = await _surveysRepository.GetAll()
                                                      .FirstOrDefaultAsync(s => s.DomainId == domainId && s.IsPublished && s.Period.StartDate < nowDate && s.Period.EndDate > nowDate);

        // Set is called even when no survey matched, so a null result goes to the cache too.
        await _cache.Set(key, publishedSurvey, CacheTtl);

        return publishedSurvey;
    }

    private readonly IExtendedRepository<Survey>     _surveysRepository;
    private readonly IExtendedRepository<SurveyShow> _surveyShowsRepository;
    private readonly ITalkInMemoryCache              _cache;
    /// <summary>
    /// Fixed day counts, not calendar months: OncePerMonth waits 30 days and OncePerQuarter waits
    /// 90.
    /// </summary>
    public const     int                             OneMonthDays              = 30;
    public const     int                             ThreeMonthsDays           = 90;
    /// <summary>
    /// When running under the Playwright test runner the lifetime is zero instead of one minute.
    /// </summary>
    private static   readonly TimeSpan               CacheTtl                  = EnvironmentSettings.IsPlaywrightTestsRunner() ? TimeSpan.Zero : TimeSpan.FromMinutes(1);
}
