/*
 * Operations for creating, reading, editing and publishing a domain's surveys and recording when a
 * survey was shown to a user.
 */
using System.Threading.Tasks;

using TelnoVik.Talk.Surveys.Entities;

namespace TelnoVik.Talk.Surveys.Services;

public interface ISurveysService
{
    Task<Survey> Create(Survey survey);

    Task<Survey> Get(string id, string domainId);

    Task Create(SurveyShow surveyShow);

    /// <summary>
    /// Returns null when no survey should be shown to this user now.
    /// </summary>
    Task<Survey?> GetPostMeetingSurvey(string domainId, string userKey);

    Task<Survey> Update(Survey newSurveyState);

    Task<Survey> Publish(string surveyId, string domainId);

    Task<Survey> Unpublish(string surveyId, string domainId, string userId);

    Task<Survey[]> Get(string domainId);
}
