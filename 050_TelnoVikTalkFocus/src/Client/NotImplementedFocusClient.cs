using System;
using System.Threading.Tasks;

using TelnoVik.Talk.Focus.Models;

namespace TelnoVik.Talk.Focus.Client;

/// <summary>
/// Placeholder for setups without the service; every lookup throws NotImplementedException.
/// </summary>
public class NotImplementedFocusClient : IFocusClient
{
    public Task<Requisites> GetRequisitesByInn(string inn)
    {
        throw new NotImplementedException();
    }
}
