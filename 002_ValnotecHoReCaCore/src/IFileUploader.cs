/*
 * Contract for uploading a file, reporting success as a boolean.
 */
namespace Valnotec.HoReCa.Core
{
    public interface IFileUploader
    {
        bool Upload(string filePath, string callerVersion);
    }
}
