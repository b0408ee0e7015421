/*
 * Adapts IFileUploader to the static FileUploader.Upload and ignores the caller version argument.
 */
using Valnotec.HoReCa.Core.Configuration;

namespace Valnotec.HoReCa.Core
{
    public class DefaultFileUploader : IFileUploader
    {
        public bool Upload(string filePath, string callerVersion)
        {
            return FileUploader.Upload(filePath);
        }
    }
}
