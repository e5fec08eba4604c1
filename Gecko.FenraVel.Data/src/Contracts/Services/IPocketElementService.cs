/*
 * Contract that returns the elements of the chapter table named by source.
 */
using Gecko.FenraVel.Contracts.Models;

namespace Gecko.FenraVel.Contracts.Services
{
    public interface IPocketElementService
    {
        PocketElement[] GetElementsBySource(string source);
    }
}
