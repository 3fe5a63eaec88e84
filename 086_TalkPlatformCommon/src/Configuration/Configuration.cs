/*
 * Picks an implementation by deployment mode and builds it by reflection from the service
 * provider. Also plugs a model validation filter into MVC. The selection methods read
 * EnvironmentSettings.IsOnPrem and the given option strings, then pass the chosen type to
 * Construct.
 */
using System;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Configuration;
using TelnoVik.Talk.Common.Configuration;
using Talk.Platform.Common.Attributes;
using Microsoft.AspNetCore.Mvc;

namespace Talk.Platform.Common.Configuration {
    
    public static class DependencyRegistrarExtensions {

        public static TType RegisterOptOnPremSingleton<TType, TImpl, TNoopImpl>(this IServiceProvider resolver, params string[] optionals) where TType : class where TImpl : class, TType where TNoopImpl : class, TType {
            Type t;
            // On-prem with no option strings, or with any blank one, falls back to the no-op type;
            // cloud always gets TImpl.
            if (EnvironmentSettings.IsOnPrem() && (optionals.Length == 0 || optionals.Any(string.IsNullOrWhiteSpace))) {
                t = typeof(TNoopImpl);   
            } else {
                t = typeof(TImpl);
            }
            
            return Construct<TType>(resolver, t);
        }
        
        public static TType RegisterOptOnPremSingleton<TType, TCloudImpl, TOnPremImpl, TNoopImpl>(this IServiceProvider resolver, params string[] optionalsForOnPrem) where TType : class where TCloudImpl : class, TType where TNoopImpl : class, TType {
            Type t;
            // The test is the reverse of the overload above: on-prem uses TOnPremImpl when no
            // strings are given or none is blank, and otherwise the no-op type.
            if (EnvironmentSettings.IsOnPrem() && (optionalsForOnPrem.Length == 0 || !optionalsForOnPrem.Any(string.IsNullOrWhiteSpace))) {
                t = typeof(TOnPremImpl);
            } else {
                t = EnvironmentSettings.IsOnPrem() ? typeof(TNoopImpl) : typeof(TCloudImpl);   
            }
            return Construct<TType>(resolver, t);
        }

        private static TType Construct<TType>(IServiceProvider resolver, Type type) {
            // Uses the first public constructor and asks the provider for each parameter type; an
            // unregistered service arrives as null.
            var constructor = type.GetConstructors().First();
            var injections = constructor.GetParameters().Select(p => resolver.GetService(p.ParameterType)).ToArray();
            return (TType) constructor.Invoke(injections);
        }
    }


    public static class ValidationConfigurationExtensions {
        public static void AddCustomModelValidation(this IServiceCollection services) {
            services.Configure<MvcOptions>(options => {
                options.Filters.Add(typeof(ValidateModelAttribute));
            });

            services.Configure<ApiBehaviorOptions>(options => {
                // Turns off ASP.NET Core's automatic 400 response for invalid model state, leaving
                // that case to the registered filters.
                options.SuppressModelStateInvalidFilter = true;
            });
        }        
    }
}
