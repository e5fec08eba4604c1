/*
 * Contract that returns the chapter rows as an array.
 */
using Gecko.FenraVel.Contracts.Models;

namespace Gecko.FenraVel.Contracts.Services
{
    public interface IPocketChapterService
    {
        PocketChapter[] GetAll();
    }
}
