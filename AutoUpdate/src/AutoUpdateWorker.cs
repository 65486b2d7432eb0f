/*
 * Runs update work on a BackgroundWorker thread, where State chooses between fetching the server's
 * update list and downloading one package. A check reads AutoUpdate.xml under Settings.UpdateUrl,
 * deserializes it into UpdateDocument, finds this application's entry and picks one entry into
 * UpdateDetails. A download fetches the zip named by UpdateDetails into a temporary file and
 * checks its length and CRC. Only then does it move the file to DownloadedFilePath. Each task
 * returns an UpdateErrorCode as the worker result, and Settings must already be loaded because
 * both tasks read the URL, application name and versions from it.
 */
using System;
using System.Net;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

namespace AutoUpdate
{
    public class AutoUpdateWorker : BackgroundWorker
    {
        //enum to specify what task should be performed
        public enum TaskState
        {
            CheckingVersion,
            DownloadingUpdate,
        };

        public TaskState State
        {
            get;
            set;
        }

        /// <summary>
        /// Written by a check and read by a download, so a caller downloading without a prior check
        /// must set it first.
        /// </summary>
        public UpdateDesc UpdateDetails 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// Replaced wholesale by the deserialized list on a successful check, so callers holding
        /// the old reference keep stale entries.
        /// </summary>
        public List<UpdateDesc> Updates = new List<UpdateDesc>();

        public string DownloadedFilePath
        {
            get
            {
                // Sits in a per-application folder under local application data, the same folder
                // Settings uses, so the zip survives restarts for CheckForLocalUpdateFile.
                return string.Format("{0}\\Bellevex\\{1}\\update.zip", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Settings.ApplicationName);
            }
        }

        public AutoUpdateWorker()
        {}


        /// <summary>
        /// base.OnDoWork raises DoWork for any external handlers first; whatever is stored in
        /// e.Result arrives in the completion handler.
        /// </summary>
        protected override void OnDoWork(DoWorkEventArgs e)
        {
            base.OnDoWork(e);

            switch (State)
            {
                case TaskState.CheckingVersion:
                    e.Result = CheckForUpdates();
                    break;

                case TaskState.DownloadingUpdate:
                    e.Result = DownloadUpdate();
                    break;
            }
        }

        /// <summary>
        /// used to check the update server for product updates
        /// if an update is available it stores the information on it in UpdateDetails
        /// we then call DownloadUpdate() to get the actual update
        /// </summary>
        /// <returns>UpdateErrorCode object with the result of the check</returns>
        private UpdateErrorCode CheckForUpdates()
        {
            // Cleared up front so a failed or empty check never leaves an earlier pick behind.
            UpdateDetails = null;
            // Path.Combine adds no separator when UpdateUrl already ends with '/', as the default
            // address does.
            string remotePath = Path.Combine(Settings.UpdateUrl, "AutoUpdate.xml");
            string newXML = ReadRemoteFile(remotePath);

            // ReadRemoteFile turns every failure into an empty string, so all of them surface as
            // ConnectionError.
            if (string.IsNullOrEmpty(newXML))
            {
                return UpdateErrorCode.ConnectionError;
            }

            try
            {
                XmlReader reader = XmlReader.Create(new StringReader(newXML));
                XmlSerializer serializer = new XmlSerializer(typeof(UpdateDocument));
                UpdateDocument updates = serializer.Deserialize(reader) as UpdateDocument;

                // If no entry matches the application name, the loop ends and the check reports
                // SuccessNoUpdates.
                foreach (UpdateApplication app in updates.Applications)
                {
                    if (app.ApplicationName == Settings.ApplicationName)
                    {
                        this.Updates = app.Updates;
                        if (Updates.Count > 0)
                        {
                            // Sorting uses UpdateDesc.CompareTo, licence first then version.
                            // Example: (lic 1, 1.2), (lic 2, 2.0), (lic 1, 1.3) become 1.2, 1.3,
                            // 2.0, so licence-covered releases are visited before upgrades.
                            Updates.Sort();
                            foreach (UpdateDesc update in Updates)
                            {
                                // Only versions newer than the running one are candidates.
                                if (update.UpdateVersion <= Settings.CurrentVersion)
                                {
                                    continue;
                                }

                                // Trace with current 1.1 and licence 1 on the list above: 1.2 then
                                // 1.3 are picked, then 2.0 needs licence 2, and because a pick
                                // exists the check returns Success with 1.3.
                                if (update.LicenceVersion > Settings.LicenceVersion)
                                {
                                    if (UpdateDetails != null) // there's a valid update that doesnt require a new licence, but we also have one that does need one - in which case we'll go for the upgrade one
                                    {
                                        return UpdateErrorCode.Success;
                                    }

                                    // With no covered newer update (say current 1.3), the last
                                    // sorted entry, the highest licence and version, is offered as
                                    // SuccessNoLicence.
                                    UpdateDetails = Updates[Updates.Count - 1];
                                    return UpdateErrorCode.SuccessNoLicence;
                                }

                                // A forced entry ends the scan at once, so newer covered versions
                                // after it are never considered.
                                if (update.ForcedUpdate)
                                {
                                    UpdateDetails = update;
                                    return UpdateErrorCode.Success;
                                }

                                // Overwritten on each pass, so after the loop it holds the highest
                                // newer version the current licence covers.
                                UpdateDetails = update;
                            }

                            if (UpdateDetails != null && UpdateDetails.UpdateVersion != Settings.CurrentVersion)
                            {
                                return UpdateErrorCode.Success;
                            }
                        }

                        // Reached when the application's list is empty or nothing in it is newer
                        // than the running version.
                        UpdateDetails = null;
                        return UpdateErrorCode.SuccessNoUpdates;
                    }
                }

                UpdateDetails = null;
                return UpdateErrorCode.SuccessNoUpdates;
            }
            catch (XmlException)
            {
                return UpdateErrorCode.DataCorrupt;
                // Error in the XML. (possibly the server wasn't accessible)
            }
            catch
            {
                // Any other exception, including the serializer's InvalidOperationException for
                // text that does not match UpdateDocument, is reported as Unknown.
                return UpdateErrorCode.Unknown;
            }
        }

        /// <summary>
        /// downloads the update specified in UpdateDetails - must be a valid zip file otherwise
        /// this method will fail.
        /// </summary>
        /// <returns>UpdateErrorCode object with the result of the update</returns>
        private UpdateErrorCode DownloadUpdate()
        {
            try
            {
                // ReportProgress throws unless this is true, so it is turned on only for downloads
                // and turned off again in finally.
                WorkerReportsProgress = true;
                WebRequest webRequest = WebRequest.Create(new Uri(Path.Combine(Settings.UpdateUrl, string.Format("{0}/{1}", Settings.ApplicationName, UpdateDetails.FileName))));
                using WebResponse webResponse = webRequest.GetResponse();

                Stream sourceStream = webResponse.GetResponseStream();
                byte[] buffer = new byte[4096];

                // When the server sends no length ContentLength is -1, so the length test below
                // fails and the download ends as DataCorrupt.
                int fileLength = (int)webResponse.ContentLength;
                int bytesRead = 0;
                int totalBytes = 0;
                // The data goes to a .tmp file beside the final zip, so a partial download never
                // sits at DownloadedFilePath.
                string tempPath = Path.ChangeExtension(DownloadedFilePath, "tmp");

                string directoryPath = Path.GetDirectoryName(tempPath);
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }

                using (FileStream fs = File.Open(tempPath, FileMode.OpenOrCreate))
                {
                    while ((bytesRead = sourceStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        fs.Write(buffer, 0, bytesRead);
                        totalBytes += bytesRead;
                        // Example: 2048 of 8192 bytes reports 25 percent.
                        this.ReportProgress((int)((float)totalBytes / fileLength * 100.0f));
                    }

                    fs.Close();
                }

                WorkerReportsProgress = false;
                bool crcOK = false;

                // A length mismatch skips the CRC, leaving crcOK false, so the temporary file is
                // deleted and DataCorrupt returned.
                if (totalBytes == fileLength)
                {
                    crcOK = CheckCrc(tempPath);
                }

                if (crcOK)
                {
                    // File.Move throws when the target exists, so any earlier zip is removed
                    // first.
                    if (File.Exists(DownloadedFilePath))
                    {
                        File.Delete(DownloadedFilePath);
                    }

                    File.Move(tempPath, DownloadedFilePath);
                    return UpdateErrorCode.Success;
                }
                else
                {
                    File.Delete(tempPath);
                    return UpdateErrorCode.DataCorrupt;
                }
            }
            catch (WebException)
            {
                // Failures to connect or read become ConnectionError; other exceptions, such as a
                // null UpdateDetails or file errors, become Unknown.
                return UpdateErrorCode.ConnectionError;
            }
            catch (System.Exception)
            {
                return UpdateErrorCode.Unknown;
            }
            finally
            {
                WorkerReportsProgress = false;
            }
        }

        /// <summary>
        /// Hashes only the first CrcSize bytes named in the manifest, in 4096-byte blocks, and
        /// fails if the file runs short. Example: CrcSize 10000 reads blocks at 0 and 4096, stops
        /// at 8192 because 8192 + 4096 is not below 10000, then hashes the last 1808 bytes.
        /// </summary>
        private bool CheckCrc(string fileName)
        {
            Crc32 crc = new Crc32();

            byte[] buffer = new byte[4096];
            using (FileStream fs = File.OpenRead(fileName))
            {
                while ((fs.Position + buffer.Length) < UpdateDetails.CrcSize)
                {
                    if (fs.Read(buffer, 0, buffer.Length) < buffer.Length)
                        return false;
                    crc.TransformBlock(buffer, 0, buffer.Length, buffer, 0);
                }
                int remainder = (UpdateDetails.CrcSize - (int)fs.Position);
                if (fs.Read(buffer, 0, remainder) < remainder)
                    return false;
                crc.TransformFinalBlock(buffer, 0, remainder);
            }

            // The accumulated value must equal the Crc32 attribute of the chosen update entry.
            return crc.CrcValue == UpdateDetails.Crc32;
        }


        /// <summary>
        /// pretty self evident, but just for completeness this is here
        /// </summary>
        /// <param name="httpPath">the file to read</param>
        /// <returns>the pages contents</returns>
        private string ReadRemoteFile(string httpPath)
        {
            try
            {
                // ServicePointManager is process-wide, so this TLS 1.2 setting also applies to the
                // later download request and to the host's other requests.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

                WebRequest webRequest = WebRequest.Create(new Uri(httpPath));
                using WebResponse webResponse = webRequest.GetResponse();
                StreamReader sourceStream = new StreamReader(webResponse.GetResponseStream());
                return sourceStream.ReadToEnd();
            }
            catch (System.Exception)
            {
                // Any failure yields an empty string, which CheckForUpdates maps to
                // ConnectionError.
                return string.Empty;
            } 
        }
    }
}
