/*
 * For one requisites entity type, lists the base and auxiliary requisite names as separate
 * sequences.
 */
using System.Collections.Generic;

namespace Portal.Requisites
{
    internal interface IRequisiteNamesProvider<TEntity>
        where TEntity : IRequisitesEntity
    {
        IEnumerable<string> EnumerateBaseRequisites();
        IEnumerable<string> EnumerateAuxiliaryRequisites();
    }
}
