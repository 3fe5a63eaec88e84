/*
 * Sends each status update to the specific updater registered for its parameter class. The
 * constructor keys every injected updater by the first generic argument of its base class; for
 * example, ActiveStatusUpdater is stored under ActiveFederationStatusUpdate. Two updaters for the
 * same type make ToDictionary throw at construction.
 */
using TelnoVik.Talk.Federations.Entities;
using TelnoVik.Talk.Federations.StatusConverters.Params;

namespace TelnoVik.Talk.Federations.StatusConverters
{
    public class FederationStatusUpdater : IFederationStatusUpdater
    {
        private readonly Dictionary<Type, ISpecificFederationStatusUpdater> _updatersMap;

        public FederationStatusUpdater(IEnumerable<ISpecificFederationStatusUpdater> updaters)
        {
            _updatersMap = updaters.ToDictionary(converter => converter.GetType()
                                                                       .BaseType!
                                                                       .GetGenericArguments()
                                                                       .First(),
                                                 converter => converter);
        }

        public Federation Update(Federation federation, FederationStatusUpdate statusUpdate)
        {
            var paramsType = statusUpdate.GetType();
            // The lookup uses the exact runtime type, so a subclass of a registered params class
            // is not matched and hits this exception.
            if (!_updatersMap.TryGetValue(paramsType, out var converter))
                throw new ArgumentOutOfRangeException("type", paramsType, "Неизвестный тип параметров для обновления статуса федерации");

            return converter.Update(federation, statusUpdate);
        }
    }
}
