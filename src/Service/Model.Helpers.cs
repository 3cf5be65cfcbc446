/*
 * Shared helpers for Model. They build a display or slash-separated path for an account and
 * optional task, make titles usable as file names, hex-encode hashes, capitalise strings, and
 * check for and download application updates. CreatePath relies on Accounts.Exists,
 * Accounts.Tasks.Exists and the ByUuid lookups to validate identifiers and fetch titles.
 * CheckAppVersion returns the remote version text, which can be passed to DownloadNewestVersion.
 * The network helpers log failures and report them through their return values instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.CodeAnalysis.CSharp.Scripting;
using Microsoft.CodeAnalysis.Scripting;
using NLog;
using NLog.Targets;
using static System.Net.Mime.MediaTypeNames;
using System.IO;
using System.Windows.Forms.Design;
using System.Drawing.Imaging;
using System.Security.Policy;
using System.Web;
using System.Net.Http.Headers;
using System.Diagnostics.Eventing.Reader;
using Scripty.Service;
using Microsoft.CodeAnalysis;
using System.IO.Compression;
using System.Net.Http;

namespace Scripty.Service
{
    internal partial class Model
    {
        #region General Functions

        /// <summary>
        /// Builds a path for an account and optional task, or "Path not found" when validation
        /// fails. Example with padding on and human-readable output: user name upper-cased, account
        /// title "Main", task title "Build" and Index 2 give "USER › Main › Build #2". Placeholder
        /// is the starting text and is what remains when AccountUuid is null.
        /// </summary>
        public static string? CreatePath(
            string AccountUuid,
            string? TaskUuid = null,
            StatusSelection Status = StatusSelection.Active,
            int? Index = null,
            bool DelimiterPadding = false,
            bool HumanReadable = true,
            bool WithoutUser = false, 
            string Placeholder = ""
            )
        {
            string Placeholder_String = Placeholder;
            string Delimiter = " › ";

            // Padding applies only to human-readable output; every other combination uses a plain
            // slash.
            if (!DelimiterPadding || !HumanReadable)
            {
                Delimiter = "/";
            }

            const string Index_Keyword = " #";

            const string NotFound_String = "Path not found";

            // For a non-Active selection, each identifier given must exist in exactly that status.
            if (Status != StatusSelection.Active)
            {
                if ((AccountUuid != null && !Model.Accounts.Exists(AccountUuid, Status)) || (TaskUuid != null && !Accounts.Tasks.Exists(TaskUuid, Status)))
                {
                    return NotFound_String;
                }
            }

            // A deleted account or task always yields the not-found text, even when Status is
            // Deleted.
            if (Model.Accounts.Exists(AccountUuid, StatusSelection.Deleted) || Accounts.Tasks.Exists(TaskUuid, StatusSelection.Deleted))
            {
                return NotFound_String;
            }

            // With no task, the account must exist in some status; with a task, only the task is
            // checked here.
            if (!Model.Accounts.Exists(AccountUuid, StatusSelection.All) && TaskUuid == null)
            {
                return NotFound_String;
            }
            else if (!Accounts.Tasks.Exists(TaskUuid, StatusSelection.All) && TaskUuid != null)
            {
                return NotFound_String;
            }

            if (AccountUuid != null && !WithoutUser)
            {
                // Titles are looked up with StatusSelection.All so inactive accounts and tasks
                // still show their names.
                Placeholder_String = System.Environment.UserName.ToUpper() + Delimiter + Accounts.ByUuid(AccountUuid, StatusSelection.All).Title;
            }

            if (AccountUuid != null)
            {
                if (WithoutUser)
                {
                    Placeholder_String = Accounts.ByUuid(AccountUuid, StatusSelection.All).Title;
                }
            }

            if (TaskUuid != null)
            {
                Placeholder_String = Placeholder_String + Delimiter + Accounts.Tasks.ByUuid(TaskUuid, StatusSelection.All).Title;
            }

            if (Index != null)
            {
                // No delimiter precedes the index: Index 3 appends " #3".
                Placeholder_String = Placeholder_String + Index_Keyword + Index.ToString();
            }

            // Machine form replaces the text built so far with raw identifiers: account "a1" and
            // task "t9" give "a1/t9", dropping the user name and index. With a null AccountUuid,
            // the earlier text is kept and only the task id is appended.
            if (!HumanReadable)
            {
                if(AccountUuid != null)
                {
                    Placeholder_String = AccountUuid;
                }

                if(TaskUuid != null)
                {
                    Placeholder_String = Placeholder_String + Delimiter + TaskUuid;
                }
            }

            // The inactive suffix is added only for Active requests, including machine-form
            // output.
            if (Status == StatusSelection.Active)
            {
                if (Accounts.Exists(AccountUuid, StatusSelection.Inactive) || Accounts.Tasks.Exists(TaskUuid, StatusSelection.Inactive))
                {
                    const string Inactive = " (inactive)";

                    Placeholder_String += Inactive;
                }
            }


            return Placeholder_String;
        }
        #endregion
       
        /// <summary>
        /// Replaces each character that Path.GetInvalidFileNameChars reports for this platform with
        /// an underscore; on Windows "a:b?" becomes "a_b_", and the length is unchanged.
        /// </summary>
        private static string FileNameCleaner(string Title)
        {
            var bannedFileNameChars = Path.GetInvalidFileNameChars();

            foreach (char CharItem in bannedFileNameChars)
            {
                Title = Title.Replace(CharItem, '_');
            }

            return Title;
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of input and writes each byte as two lowercase hex digits, so
        /// SHA-256 gives 64 characters. The caller owns hashAlgorithm.
        /// </summary>
        public static string GetHash(HashAlgorithm hashAlgorithm, string input)
        {
            byte[] data = hashAlgorithm.ComputeHash(Encoding.UTF8.GetBytes(input));
            var sBuilder = new StringBuilder();

            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2"));
            }

            return sBuilder.ToString();
        }


        /// <summary>
        /// Upper-cases only the first character, so "hello" becomes "Hello"; null or empty input
        /// throws ArgumentException.
        /// </summary>
        public static string FirstCharToUpper(string input)
        {
            if (String.IsNullOrEmpty(input))
                throw new ArgumentException("ARGH!");
            return input.First().ToString().ToUpper() + input.Substring(1);
        }

        /// <summary>
        /// Compares the body served at CurrentAppVersionService with Version by exact string
        /// equality. Any difference, even a trailing newline, reports UpdateAvalible, and the
        /// remote text comes back as the value. A non-success status or any exception gives Error
        /// with an empty string.
        /// </summary>
        public static async Task<KeyValuePair<UpdateStatus, string>> CheckAppVersion()
        {
            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    HttpResponseMessage response = httpClient.GetAsync(CurrentAppVersionService).Result;

                    if (response.IsSuccessStatusCode)
                    {
                        string responseContent = await response.Content.ReadAsStringAsync();

                        if (responseContent.Equals(Version))
                        {
                            return new KeyValuePair<UpdateStatus, string>(UpdateStatus.UpToDate, responseContent);
                        }
                        else
                        {
                            return new KeyValuePair<UpdateStatus, string>(UpdateStatus.UpdateAvalible, responseContent);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                logger.Error(ex, "Check if current app version failed");
            }

            return new KeyValuePair<UpdateStatus, string>(UpdateStatus.Error, "");
        }

        public static async Task<bool> DownloadNewestVersion(string Version)
        {
            // Dots in Version become hyphens in the installer file name, so "1.4.0" ends the name
            // in "1-4-0.msi".
            string updateName = "JalvaRia Desktop " + Version.Replace(".", "-") + ".msi";
            string downloadFileUrl = "https://updates.jalvaria.io/" + updateName;
            string destinationPath = Path.Combine(DefaultAppDirectories(AppDirectories.Update), updateName);

            // The marker file shares the installer's name and directory, with ".msi" replaced by
            // UpdateDownloadFinishedExtension.
            string finishedFilePath = Path.Combine(DefaultAppDirectories(AppDirectories.Update), updateName.Replace(".msi", UpdateDownloadFinishedExtension));

            try
            {
                using (var client = new HttpClient())
                {
                    // ResponseHeadersRead lets the body stream to disk instead of being buffered
                    // in memory; a non-success status throws and is logged below.
                    using (var response = await client.GetAsync(downloadFileUrl, HttpCompletionOption.ResponseHeadersRead))
                    {
                        response.EnsureSuccessStatusCode();

                        // FileMode.Create overwrites an earlier download of the same version.
                        using (var fileStream = new FileStream(destinationPath, FileMode.Create, FileAccess.Write, FileShare.None, 8192, true))
                        {
                            using (var contentStream = await response.Content.ReadAsStreamAsync())
                            {
                                await contentStream.CopyToAsync(fileStream);

                                // The empty marker is written only after the whole body is copied,
                                // so its presence signals a complete installer; a failed download
                                // can leave an .msi without a marker.
                                File.WriteAllText(finishedFilePath, "");

                                logger.Info("Download update version " + Version + " has finished");

                                return true;
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                logger.Error(ex, "Download current version failed");
            }

            return false;
        }
    }
}
