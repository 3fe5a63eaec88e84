/*
 * Plugs the survey feature into the module system once MongoDbModule is configured. It registers
 * both MongoDB class maps, one repository per entity and SurveysService, all as singletons.
 * SurveysService also needs an ITalkInMemoryCache, which is not registered here.
 */
using Backyard.Data.MongoDb;
using Backyard.Modules;

using Microsoft.Extensions.DependencyInjection;

using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.Extensions;
using TelnoVik.Talk.Surveys.Entities;
using TelnoVik.Talk.Surveys.Entities.Configuration;
using TelnoVik.Talk.Surveys.Services;

namespace TelnoVik.Talk.Surveys;

[DependsOn(typeof(MongoDbModule))]
public class SurveyModule : Module
{
    public override void ConfigureDependencies(IServiceCollection dependencies) =>
        dependencies.TryRegisterMongoMap<Survey, SurveyMap>()
                    .TryRegisterMongoMap<SurveyShow, SurveyShowsMap>()
                    .AddSingleton<IExtendedRepository<Survey>, ExtendedRepository<Survey>>()
                    .AddSingleton<IExtendedRepository<SurveyShow>, ExtendedRepository<SurveyShow>>()
                    .AddSingleton<ISurveysService, SurveysService>();
}
