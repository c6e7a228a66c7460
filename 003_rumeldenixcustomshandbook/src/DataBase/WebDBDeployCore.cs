using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.DataBase
{
    /// <summary>
    /// Downloads the files of a web deploy into the install folder. A download that succeeds sets
    /// _doInstall; one that fails is repeated through RepeatDownload a few times, unless the server
    /// has no such file, and then clears _doInstall.
    /// </summary>
    public abstract class WebDBDeployCore
    {
        protected const int DownloadAttempts = 3;

        protected string _installFolderName;
        protected bool _doInstall;

        protected async Task DownloadAsync(string link, int attemp, DownloadProgressChangedEventHandler progressChanged)
        {
            var fileName = Path.Combine(_installFolderName, CommonUtil.GetDnlFileName(link) ?? string.Empty);
            try
            {
#pragma warning disable SYSLIB0014
                using (var client = new WebClient())
#pragma warning restore SYSLIB0014
                {
                    if (progressChanged != null)
                        client.DownloadProgressChanged += progressChanged;
                    await client.DownloadFileTaskAsync(new Uri(link), fileName);
                }
                _doInstall = true;
            }
            catch (WebException e) when ((e.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.NotFound)
            {
                DeleteFile(fileName);
                _doInstall = false;
            }
            catch (Exception)
            {
                DeleteFile(fileName);
                if (attemp + 1 < DownloadAttempts)
                    RepeatDownload(link, attemp + 1, progressChanged);
                else
                    _doInstall = false;
            }
        }

        protected virtual void RepeatDownload(string link, int attemp, DownloadProgressChangedEventHandler progressChanged)
        {
            DownloadAsync(link, attemp, progressChanged).Wait();
        }

        private static void DeleteFile(string fileName)
        {
            if (File.Exists(fileName))
                File.Delete(fileName);
        }
    }
}
