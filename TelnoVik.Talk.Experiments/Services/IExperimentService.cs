/*
 * Answers whether a named experiment is on, optionally for one custom property.
 */
using TelnoVik.Talk.Experiments.Models;

namespace TelnoVik.Talk.Experiments.Services;

public interface IExperimentService
{
    Task<bool> IsExperimentEnabled(string experimentName, ExperimentOptions? options = null);
}
