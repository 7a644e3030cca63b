using System.Net;

namespace Garvotix.Communication.Ftp
{
    /// <summary>
    /// Download completed
    /// </summary>
    /// <param name="client"></param>
    public delegate void DownloadCompletedDelegate(FtpClient client);

    /// <summary>
    /// Delegate for download progress
    /// </summary>
    /// <param name="client"></param>
    /// <param name="progress"></param>
    public delegate void DownloadProgressDelegate(FtpClient client, DownloadProgressChangedEventArgs progress);

    /// <summary>
    /// Delegate for completed upload
    /// </summary>
    /// <param name="client"></param>
    public delegate void UploadCompletedDelegate(FtpClient client);

    /// <summary>
    /// Delegate for upload progress
    /// </summary>
    /// <param name="client"></param>
    /// <param name="progress"></param>
    public delegate void UploadProgressDelegate(FtpClient client, UploadProgressChangedEventArgs progress);
}
