/*
 * Lookup of requisites by inn, which lets callers swap implementations.
 */
using System.Threading.Tasks;

using TelnoVik.Talk.Focus.Models;

namespace TelnoVik.Talk.Focus.Client;

public interface IFocusClient
{
    Task<Requisites> GetRequisitesByInn(string inn);
}
