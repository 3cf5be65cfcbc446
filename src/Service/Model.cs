/*
 * Holds the application's shared constants and sets up its on-disk layout when the type is first
 * used. The static constructor creates folders under the user's application-data folder, writes
 * and loads a default NLog config, then seeds a default properties XML document and the database
 * before checking the license. The properties document is cached in one XmlDocument:
 * LoadProperties fills or returns that cache, SavePropertiesInitial and SaveProperties mostly just
 * raise a pending flag, and a two-second timer writes the document through
 * SaveInternalPropertiesToDisc and XmlToDisc. Methods given an Exchange use that object's
 * Destination folder and DestinationXml document instead of the cache. Logging works because the
 * logger field carries the log file path as an event property, and the generated config turns that
 * property into the target file name.
 */
using NLog;
using System;
using System.IO;
using System.Xml;
using NLog.Config;
using System.Threading;
using System.Diagnostics;



namespace Scripty.Service
{
    internal partial class Model
    {
        public const string Version = "1.5.75";
        public const string Year = "2024";

        public const string ReferenceCodeLanguageCSharp = "Microsoft.CodeAnalysis.CSharp.Scripting (4.10.0)";

        public const string ReferenceCodeLanguagePowerShell = "Microsoft.PowerShell.SDK (7.2.21)";

        public const string ReferenceUtilsSsh = "SSH.NET (2024.1.0)";
        public const string ReferenceUtilsDatabase = "System.Data.SQLite.Core (1.0.118)";

        public const string AppName = "Scripty";
        public const string AppDesktopName = "JalvaRia Desktop";
        public const string AppFolder = "Scripty";
        public const string ConfigFolder = "config";
        public const string WebFolder = "web";
        public const string WorkFolder = "work";
        public const string RepositoryFolder = "repo";
        public const string LogFolder = "log";
        public const string TempFolder = "temp";
        public const string DataFolder = "data";
        public const string ArchiveFolder = "archive";
        public const string UpdateFolder = "update";
        public const string PropertiesFile = "properties.xml";
        public const string LogConfigFile = "log.config";
        public const string DataFile = "data.db";
        public const string DataFileCore = "data.core.db";
        public const string DataFileTrailConfigurations = "data.trail.configurations.db";
        public const string DataFileTrailTasks = "data.trail.tasks.db";
        public const string DataFileKeys = "data.keys.db";
        /// <summary>
        /// Suffix for the temporary file that XmlToDisc writes before replacing properties.xml.
        /// </summary>
        public const string FileCreatingExtension = ".writing";
        public const string WebOutputFile = "output.html";

        public const string RunningAsApp = "App";
        public const string RunningAsService = "Service";

        /// <summary>
        /// Must stay equal to the event-properties name inside the NLog config written by
        /// CreateDefaultLogConfig, because that config reads the file name from this property.
        /// </summary>
        public const string LogFileProperty = "ScriptyLogFile";
        public const string LogFileExtension = ".log";
        /// <summary>
        /// Captured once when the type initializes, so every log event of one process goes to the
        /// same file. DateFormatLong yields 17 digits, from year down to milliseconds.
        /// </summary>
        public static string LogFileStartTimestamp = DateTime.Now.ToString(DateFormatLong);

        public const string UpdateDownloadFinishedExtension = ".downloaded";

        public const String ContactService = "https://vendor.example";
        public const String CurrentAppVersionService = "https://current.vendor.example";
        public const String UpdatesAppVersionService = "https://updates.vendor.example";

        public const string DateFormatLong = "yyyyMMddHHmmssfff";
        public const string DateFormat = "yyyyMMddHHmmss";
        public const string DateFormatDate = "dd.MM.yyyy";
        public const string DateFormatShort = "HH:mm:ss.fff";
        public const string DateFormatFile = "-yyyy-MM-dd--HH-mm-ss-fff";
        public const string DateFormatShortWithDate = "dd.MM.yyyy HH:mm:ss.fff";
        public const string DateFormatShortWithSmallDate = "dd.MM.yy HH:mm:ss.fff";

        public const string propertiesDeclaration_version = "1.0";
        public const string propertiesDeclaration_encoding = "UTF-8";
        public const string propertiesDeclaration_standalone = "yes";

        public const string propertiesNode_root = "Scripty";
        public const string propertiesNode_settings = "settings";
        public const string propertiesNode_memory = "memory";
        public const string propertiesNode_defaultAccountUuid = "defaultAccountUuid";
        public const string propertiesNode_defaultImport = "defaultImport";
        public const string propertiesNode_defaultExport = "defaultExport";
        public const string propertiesNode_defaultEditor = "defaultEditor";
        public const string propertiesNode_activeAccounts = "activeAccounts";
        public const string propertiesNode_inactiveAccounts = "inactiveAccounts";
        public const string propertiesNode_activeKeys = "activeKeys";
        public const string propertiesNode_inactiveKeys = "inactiveKeys";
        public const string propertiesNode_smartButtons = "smartButtons";
        public const string propertiesNode_accounts = "accounts";
        public const string propertiesNode_account = "account";
        public const string propertiesNode_title = "title";
        public const string propertiesNode_repository = "repository";
        public const string propertiesNode_lastTaskType = "lastTaskType";
        public const string propertiesNode_description = "description";
        public const string propertiesNode_childSorting = "childSorting";
        public const string propertiesNode_rank = "rank";
        public const string propertiesNode_type = "type";
        public const string propertiesNode_file = "file";
        public const string propertiesNode_uuid = "uuid";
        public const string propertiesNode_idKey = "idKey";
        public const string propertiesNode_status = "status";
        public const string propertiesNode_tasks = "tasks";
        public const string propertiesNode_task = "task";
        public const string propertiesNode_parameters = "parameters";
        public const string propertiesNode_parameter = "parameter";
        public const string propertiesNode_key = "key";
        public const string propertiesNode_keys = "keys";
        public const string propertiesNode_shortcut = "shortcut";
        public const string propertiesNode_shortcuts = "shortcuts";
        public const string propertiesNode_triggerUuid = "triggerUuid";
        public const string propertiesNode_name = "name";
        public const string propertiesNode_colorComposition = "colorComposition";
        public const string propertiesNode_colorHighlight = "colorHighlight";
        public const string propertiesNode_powershellDebug = "powershellDebug";
        public const string propertiesNode_powershellVerbose = "powershellVerbose";
        public const string propertiesNode_powershellProgress = "powershellProgress";
        public const string propertiesNode_powershellWarning = "powershellWarning";
        public const string propertiesNode_maxVisibleStreamLinks = "maxVisibleStreamLinks";
        public const string propertiesNode_maxActiveStreamLinks = "maxActiveStreamLinks";
        public const string propertiesNode_guiUpdateConsole = "guiUpdateConsole";
        public const string propertiesNode_guiUpdateTaskIndicator = "guiUpdateTaskIndicator";
        /// <summary>
        /// The identifier and the XML name differ; the stored node is maxTrailRows, matching
        /// Settings.MaxTrailRows in PropertiesNodes.
        /// </summary>
        public const string propertiesNode_maxVisibleTrailRows = "maxTrailRows";
        /// <summary>
        /// Stored as maxWaitBeforeShutDown, matching Settings.MaxWaitBeforeShutDown in
        /// PropertiesNodes.
        /// </summary>
        public const string propertiesNode_maxWaitBeforeShutDownApp = "maxWaitBeforeShutDown";

        /// <summary>
        /// Every element CreateDefaultProperties builds gets this attribute, filled from
        /// SetXmlDateTime.
        /// </summary>
        public const string propertiesAttribute_changed = "changed";

        public const string propertiesValue_true = "true";
        public const string propertiesValue_false = "false";
        public const string propertiesValue_active = "active";
        public const string propertiesValue_inactive = "inactive";
        public const string propertiesValue_deleted = "deleted";
        public const string propertiesValue_variable = "variable";
        public const string propertiesValue_followed = "followed";
        public const string propertiesValue_key = "key";
        /// <summary>
        /// Static rather than const because the desktop path is only known at run time; it is
        /// resolved once at type initialization.
        /// </summary>
        public static string propertiesValue_defaultImport = Environment.GetFolderPath(Environment.SpecialFolder.Desktop).ToString();
        public static string propertiesValue_defaultExport = Environment.GetFolderPath(Environment.SpecialFolder.Desktop).ToString();
        public const string propertiesValue_defaultEditor = "notepad.exe";
        public const string propertiesValue_standard = "standard";
        public const string propertiesValue_dark = "dark";
        public const string propertiesValue_gator = "gator";
        public const string propertiesValue_disco = "disco";
        /// <summary>
        /// Numeric defaults are kept as strings because CreateDefaultProperties writes them
        /// directly as element InnerText.
        /// </summary>
        public const string propertiesValue_defaultMaxVisibleStreamLinks = "200";
        public const string propertiesValue_defaultMaxActiveStreamLinks = "10000";
        public const string propertiesValue_defaultGuiUpdateTime = "50";
        public const string propertiesValue_defaultMaxVisibleTrailRows = "200";
        public const string propertiesValue_defaultMaxWaitBeforeShutDownApp = "5000";
        public const string propertiesValue_default = "default";
        public const string propertiesValue_ranking = "ranking";
        public const string propertiesValue_smart = "smart";
        /// <summary>
        /// Written verbatim as the smartButtons element text; nothing in this class parses it.
        /// </summary>
        public const string propertiesValue_defaultSmartButtons = "0-0,1-0,2-0,3-0,4-0,5-0,6-0,7-0,8-0,9-0,10-0";

        /// <summary>
        /// Dotted names grouped under the Model.Accounts, Settings, Keys and Shortcuts prefixes;
        /// the order is not alphabetical.
        /// </summary>
        public static readonly string[] PropertiesNodes = {
                                                              "Model.Accounts.Title",
                                                              "Model.Accounts.Uuid",
                                                              "Model.Accounts.IdKey",
                                                              "Model.Accounts.Status",
                                                              "Model.Accounts.Repository",
                                                              "Model.Accounts.LastTaskType",
                                                              "Model.Accounts.Rank",
                                                              "Model.Accounts.ChildSorting",
                                                              "Model.Accounts.Tasks.Title",
                                                              "Model.Accounts.Tasks.Uuid",
                                                              "Model.Accounts.Tasks.Status",
                                                              "Model.Accounts.Tasks.File",
                                                              "Model.Accounts.Tasks.Type",
                                                              "Model.Accounts.Tasks.Path",
                                                              "Model.Accounts.Tasks.Description",
                                                              "Model.Accounts.Tasks.AccountUuid",
                                                              "Model.Accounts.Tasks.Rank",
                                                              "Model.Accounts.Tasks.Parameters.Uuid",
                                                              "Model.Accounts.Tasks.Parameters.Status",
                                                              "Model.Accounts.Tasks.Parameters.Key",
                                                              "Model.Accounts.Tasks.Parameters.Type",
                                                              "Model.Accounts.Tasks.Parameters.Rank",
                                                              "Settings.DefaultEditor",
                                                              "Settings.DefaultImport",
                                                              "Settings.DefaultExport",
                                                              "Settings.ColorHighlight",
                                                              "Settings.ColorComposition",
                                                              "Settings.PowershellDebug",
                                                              "Settings.PowershellVerbose",
                                                              "Settings.PowershellWarning",
                                                              "Settings.PowershellProgress",
                                                              "Settings.MaxVisibleStreamLinks",
                                                              "Settings.MaxActiveStreamLinks",
                                                              "Settings.GuiUpdateConsole",
                                                              "Settings.GuiUpdateTaskIndicator",
                                                              "Settings.MaxTrailRows",
                                                              "Keys.Name",
                                                              "Keys.Uuid",
                                                              "Keys.Status",
                                                              "Keys.Rank",
                                                              "Settings.MaxWaitBeforeShutDown",
                                                              "Shortcuts.TriggerUuid",
                                                              "Shortcuts.Uuid",
                                                              "Shortcuts.Status",
                                                              "Shortcuts.Rank"
                                                          };

        public const int RankStartPosition = 1;

        /// <summary>
        /// Converted to and from the strings default, ranking and smart by GetChildSortingString
        /// and GetChildSortingFromString.
        /// </summary>
        public enum SortingType
        {
            Default,
            Ranking,
            Smart
        }

        /// <summary>
        /// DefaultAppDirectories maps every value except Logo to a subfolder of the application
        /// root.
        /// </summary>
        public enum AppDirectories
        {
            Root,
            Config,
            Work,
            Repository,
            Log,
            Data,
            Temp,
            Archive,
            Update,
            Logo
        }

        /// <summary>
        /// Static field initializers, including the logger and the timer, have already run before
        /// this body starts. Each nested step runs only when CreateAppDirectory returns true for
        /// its folder.
        /// </summary>
        static Model()
        {
            // Logging is configured in this first block because CreateDefaultProperties, called
            // further down, writes log entries.
            if (CreateAppDirectory(AppDirectories.Root))
            {
                if (CreateAppDirectory(AppDirectories.Config))
                {
                    // The config file has to exist before the Log branch below loads it from the
                    // Config folder.
                    CreateDefaultLogConfig();
                }
                if (CreateAppDirectory(AppDirectories.Log))
                {
                    // Loads the file written by CreateDefaultLogConfig. The logger field already
                    // exists, and its event property supplies the file name that this config's
                    // target uses.
                    LogManager.Setup().LoadConfigurationFromFile(Path.Combine(DefaultAppDirectories(AppDirectories.Config), LogConfigFile));
                }
            }

            // The process id logged here is the same id GetDefaultLogFileName puts into the log
            // file name.
            logger.Info("Scripty has started as " + (Program.IsAppInForeground ? RunningAsApp : RunningAsService) + " with process instance id " + Process.GetCurrentProcess().Id);

            // Runs the second set of folders and seed data after logging is ready.
            if (CreateAppDirectory(AppDirectories.Root))
            {
                if (CreateAppDirectory(AppDirectories.Config))
                {
                    // Seeds the properties document only when properties.xml is absent. The result
                    // goes into the in-memory cache and reaches disk later through the timer.
                    CreateDefaultProperties();
                }
                if (CreateAppDirectory(AppDirectories.Data))
                {
                    // Data.CreateDB receives the table set from Data.DefaultTables.
                    Data.CreateDB(Data.DefaultTables());
                }
                CreateAppDirectory(AppDirectories.Work);
                CreateAppDirectory(AppDirectories.Repository);
                CreateAppDirectory(AppDirectories.Temp);
                CreateAppDirectory(AppDirectories.Archive);
                CreateAppDirectory(AppDirectories.Update);
            }

            CleanTempDirectory();

            CheckInstanceIsInDesignerMode();

            License.SetLicense(License.LicenseType.Executive);

            // A background run whose license flag disallows background tasks logs the reason and
            // ends the process with exit code 0, inside the type initializer.
            if (Program.IsAppInForeground == false && License.licensedRunningTasksInBackground == false)
            {
                logger.Info("License does not support running tasks in backround");
                logger.Info("Service is shutting down");
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so null, "default", "Ranking" or any other text
        /// all yield Default.
        /// </summary>
        public static SortingType GetChildSortingFromString(string Type)
        {
            switch (Type)
            {
                case propertiesValue_ranking:
                    return SortingType.Ranking;

                case propertiesValue_smart:
                    return SortingType.Smart;
            }

            return SortingType.Default;
        }

        /// <summary>
        /// Inverse of GetChildSortingFromString. Default maps to "default", which that method also
        /// maps back to Default, so every value survives a round trip.
        /// </summary>
        public static string GetChildSortingString(SortingType Type)
        {
            switch (Type)
            {
                case SortingType.Ranking:
                    return propertiesValue_ranking;

                case SortingType.Smart:
                    return propertiesValue_smart;
            }

            return propertiesValue_default;
        }

        /// <summary>
        /// Returns false when properties.xml already exists in the target folder, so an existing
        /// file is never overwritten. It also returns false when building the document throws.
        /// Otherwise it returns what SavePropertiesInitial returns. With a Msg, the target folder
        /// is Msg.Destination; without one, it is the Config folder.
        /// </summary>
        public static bool CreateDefaultProperties(Exchange Msg = null)
        {
            try
            {
                if (Msg != null)
                {
                    if (File.Exists(Path.Combine(Msg.Destination, PropertiesFile)))
                    {
                        return false;
                    }
                }
                else
                {
                    if (File.Exists(Path.Combine(DefaultAppDirectories(AppDirectories.Config), PropertiesFile)))
                    {
                        return false;
                    }
                }

                bool result;

                var newPropertiesFile = new XmlDocument();

                // The declaration must become the document's first node, which is why it is
                // appended before the root below.
                XmlNode XMLdeclaration = newPropertiesFile.CreateXmlDeclaration(propertiesDeclaration_version, propertiesDeclaration_encoding, propertiesDeclaration_standalone);

                XmlElement XMLroot = newPropertiesFile.CreateElement(propertiesNode_root);
                XMLroot.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                XmlElement XMLmodel = newPropertiesFile.CreateElement(propertiesNode_memory);
                XMLmodel.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                // Gets no InnerText, so the default account uuid starts as an empty element.
                XmlElement XMLdefaultAccountUuid = newPropertiesFile.CreateElement(propertiesNode_defaultAccountUuid);
                XMLdefaultAccountUuid.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                XmlElement XMLactiveAccounts = newPropertiesFile.CreateElement(propertiesNode_activeAccounts);
                XMLactiveAccounts.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                XmlElement XMLinActiveAccounts = newPropertiesFile.CreateElement(propertiesNode_inactiveAccounts);
                XMLinActiveAccounts.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                XmlElement XMLactiveKeys = newPropertiesFile.CreateElement(propertiesNode_activeKeys);
                XMLactiveKeys.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                XmlElement XMLinActiveKeys = newPropertiesFile.CreateElement(propertiesNode_inactiveKeys);
                XMLinActiveKeys.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                XmlElement XMLsmartButtons = newPropertiesFile.CreateElement(propertiesNode_smartButtons);
                XMLsmartButtons.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                XmlElement XMLsettings = newPropertiesFile.CreateElement(propertiesNode_settings);
                XMLsettings.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                XmlElement XMLcolorComposition = newPropertiesFile.CreateElement(propertiesNode_colorComposition);
                XMLcolorComposition.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                XmlElement XMLcolorHighlight = newPropertiesFile.CreateElement(propertiesNode_colorHighlight);
                XMLcolorHighlight.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                XmlElement XMLdefaultImport = newPropertiesFile.CreateElement(propertiesNode_defaultImport);
                XMLdefaultImport.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                XmlElement XMLdefaultExport = newPropertiesFile.CreateElement(propertiesNode_defaultExport);
                XMLdefaultExport.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                XmlElement XMLdefaultEditor = newPropertiesFile.CreateElement(propertiesNode_defaultEditor);
                XMLdefaultEditor.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                XmlElement XMLpowershellDebug = newPropertiesFile.CreateElement(propertiesNode_powershellDebug);
                XMLpowershellDebug.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                XmlElement XMLpowershellVerbose = newPropertiesFile.CreateElement(propertiesNode_powershellVerbose);
                XMLpowershellVerbose.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                XmlElement XMLpowershellWarning = newPropertiesFile.CreateElement(propertiesNode_powershellWarning);
                XMLpowershellWarning.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                XmlElement XMLpowershellProgress = newPropertiesFile.CreateElement(propertiesNode_powershellProgress);
                XMLpowershellProgress.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                XmlElement XMLmaxVisibleStreamLinks = newPropertiesFile.CreateElement(propertiesNode_maxVisibleStreamLinks);
                XMLmaxVisibleStreamLinks.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                XmlElement XMLmaxActiveStreamLinks = newPropertiesFile.CreateElement(propertiesNode_maxActiveStreamLinks);
                XMLmaxActiveStreamLinks.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                XmlElement XMLguiUpdateConsole = newPropertiesFile.CreateElement(propertiesNode_guiUpdateConsole);
                XMLguiUpdateConsole.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                XmlElement XMLguiUpdateTaskIndicator = newPropertiesFile.CreateElement(propertiesNode_guiUpdateTaskIndicator);
                XMLguiUpdateTaskIndicator.SetAttribute(propertiesAttribute_changed, SetXmlDateTime());

                // The memory group holds six children and the settings group holds thirteen. The
                // trail-row and shutdown-wait nodes are not part of this default file.
                XMLcolorComposition.InnerText = propertiesValue_standard;
                XMLcolorHighlight.InnerText = propertiesValue_standard;
                XMLactiveAccounts.InnerText = propertiesValue_true;
                XMLinActiveAccounts.InnerText = propertiesValue_false;
                XMLactiveKeys.InnerText = propertiesValue_true;
                XMLinActiveKeys.InnerText = propertiesValue_false;
                XMLsmartButtons.InnerText = propertiesValue_defaultSmartButtons;
                XMLdefaultImport.InnerText = propertiesValue_defaultImport;
                XMLdefaultExport.InnerText = propertiesValue_defaultExport;
                XMLdefaultEditor.InnerText = propertiesValue_defaultEditor;
                XMLpowershellDebug.InnerText = propertiesValue_false;
                XMLpowershellVerbose.InnerText = propertiesValue_false;
                XMLpowershellWarning.InnerText = propertiesValue_false;
                XMLpowershellProgress.InnerText = propertiesValue_false;
                XMLmaxVisibleStreamLinks.InnerText = propertiesValue_defaultMaxVisibleStreamLinks;
                XMLmaxActiveStreamLinks.InnerText = propertiesValue_defaultMaxActiveStreamLinks;
                XMLguiUpdateConsole.InnerText = propertiesValue_defaultGuiUpdateTime;
                XMLguiUpdateTaskIndicator.InnerText = propertiesValue_defaultGuiUpdateTime;

                // XmlDocument accepts only one root element, and the declaration must come before
                // it.
                newPropertiesFile.AppendChild(XMLdeclaration);
                newPropertiesFile.AppendChild(XMLroot);
                XMLmodel.AppendChild(XMLdefaultAccountUuid);
                XMLmodel.AppendChild(XMLactiveAccounts);
                XMLmodel.AppendChild(XMLinActiveAccounts);
                XMLmodel.AppendChild(XMLactiveKeys);
                XMLmodel.AppendChild(XMLinActiveKeys);
                XMLmodel.AppendChild(XMLsmartButtons);
                XMLroot.AppendChild(XMLmodel);
                XMLsettings.AppendChild(XMLcolorComposition);
                XMLsettings.AppendChild(XMLcolorHighlight);
                XMLsettings.AppendChild(XMLdefaultImport);
                XMLsettings.AppendChild(XMLdefaultExport);
                XMLsettings.AppendChild(XMLdefaultEditor);
                XMLsettings.AppendChild(XMLpowershellDebug);
                XMLsettings.AppendChild(XMLpowershellVerbose);
                XMLsettings.AppendChild(XMLpowershellWarning);
                XMLsettings.AppendChild(XMLpowershellProgress);
                XMLsettings.AppendChild(XMLmaxVisibleStreamLinks);
                XMLsettings.AppendChild(XMLmaxActiveStreamLinks);
                XMLsettings.AppendChild(XMLguiUpdateConsole);
                XMLsettings.AppendChild(XMLguiUpdateTaskIndicator);
                XMLroot.AppendChild(XMLsettings);

                logger.Info("Default properties have been successfully created");

                // Nothing is written to disk here. The document goes into Msg.DestinationXml or
                // into the cached PropertiesXmlObject.
                result = SavePropertiesInitial(newPropertiesFile, Msg);
                return result;
            }
            catch (Exception e)
            {
                logger.Error(e, "Default properties creation failed");
            }

            return false;
        }

        /// <summary>
        /// Writes a starter .ps1 script named after TaskUuid into the AccountUuid subfolder of the
        /// repository, or of Msg.Destination when Msg is given. File.CreateText overwrites an
        /// existing file. A missing account folder, or any other IO error, makes it return false.
        /// </summary>
        public static bool CreateDefaultTaskPowerShell(string AccountUuid, string TaskUuid, Exchange Msg = null)
        {
            try
            {
                string destinationPath = Path.Combine(DefaultAppDirectories(AppDirectories.Repository), AccountUuid, TaskUuid + ".ps1");

                if (Msg != null)
                {
                    destinationPath = Path.Combine(Msg.Destination, AccountUuid, TaskUuid + ".ps1");
                }

                // The using block flushes and closes the writer before true is returned.
                using (StreamWriter sw = File.CreateText(destinationPath))
                {
                    sw.WriteLine("# Powershell ***********************************************************");
                    sw.WriteLine("# How to get parameters ->");
                    sw.WriteLine("# e. g. set in PowerShell script param($firstParam, $secondParam)");
                    sw.WriteLine("# to get parameters  firstParam  and  secondParam  from Scripty");
                    sw.WriteLine("# to print parameters use in PowerShell script -> Write-Host $firstParam");
                    sw.WriteLine("# To run your script even faster, check if Scripty is already excluded as process from real-time antivirus protection");
                    sw.WriteLine("# Start here and have fun...");
                }

                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Same as CreateDefaultTaskPowerShell, but with a .cs extension and C# template comments.
        /// It returns false on any exception, for example when the account folder does not exist.
        /// </summary>
        public static bool CreateDefaultTaskCSharp(string AccountUuid, string TaskUuid, Exchange Msg = null)
        {
            try
            {
                string destinationPath = Path.Combine(DefaultAppDirectories(AppDirectories.Repository), AccountUuid, TaskUuid + ".cs");

                if (Msg != null)
                {
                    destinationPath = Path.Combine(Msg.Destination, AccountUuid, TaskUuid + ".cs");
                }

                using (StreamWriter sw = File.CreateText(destinationPath))
                {
                    sw.WriteLine("// C# ***********************************************************");
                    sw.WriteLine("// How to get parameters ->");
                    sw.WriteLine("// to get parameters  param[\"firstParam\"]  and  param[\"secondParam\"]  from Scripty");
                    sw.WriteLine("// to print parameters use in C# script -> Console.WriteLine(param[\"firstParam\"] + \" Print message...\");");
                    sw.WriteLine("// to use a by yourself configured key in C# script (this returns the key password already decrypted) use -> key[\"keyName\"]);");
                    sw.WriteLine("// to do your own error handling use in C# script -> Console.WriteLineError(string errorMessage);");
                    sw.WriteLine("// to start another script during script runtime use -> Script.StartTask(string taskUUid);");
                    sw.WriteLine("// for SSH connections it uses the Renci.SshNet library -> using Renci.SshNet;");
                    sw.WriteLine("// Important: Ever print console call checks if Script was cancelled (killed), no console call no check");
                    sw.WriteLine("// If you want to check if script was cancelled (killed) without printing somethin to console use -> Script.CancellationCheck()");
                    sw.WriteLine("// To run your script even faster, check if Scripty is already excluded as process from real-time antivirus protection");
                    sw.WriteLine("// Start here and have fun...");
                }

                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Writes the NLog config only if it is absent, so user edits survive restarts. It returns
        /// true whether the file was written now or already existed, and false only when an
        /// exception occurs.
        /// </summary>
        public static bool CreateDefaultLogConfig()
        {
            try
            {
                string logConfigFile = Path.Combine(DefaultAppDirectories(AppDirectories.Config), LogConfigFile);
                if (!File.Exists(logConfigFile))
                {
                    using (StreamWriter sw = File.CreateText(logConfigFile))
                    {
                        sw.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
                        sw.WriteLine("<nlog xmlns=\"http://www.nlog-project.org/schemas/NLog.xsd\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">");
                        sw.WriteLine("  <targets>");
                        // The single File target takes its fileName from the ScriptyLogFile event
                        // property, which the logger field sets to the Log folder path plus
                        // GetDefaultLogFileName.
                        sw.WriteLine("      <target name=\"logfile\" xsi:type=\"File\" fileName =\"${event-properties:ScriptyLogFile}\" layout=\"${longdate}|${level:uppercase=true}|${logger}|${message:withexception=true}\" />");
                        sw.WriteLine("  </targets>");
                        sw.WriteLine("  <rules>");
                        // Sends events from every logger, Trace level and above, to that one file
                        // target.
                        sw.WriteLine("      <logger name=\"*\" minlevel=\"Trace\" writeTo =\"logfile\" />");
                        sw.WriteLine("  </rules>");
                        sw.WriteLine("</nlog>");
                    }
                }

                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Has four cases. With no Msg, it reads properties.xml from the Config folder on the first
        /// call and returns the cached document after that. With a Msg, it loads
        /// Msg.Destination/properties.xml into Msg.DestinationXml once and then returns that
        /// document. Read or parse errors are swallowed, and null is returned.
        /// </summary>
        public static XmlDocument LoadProperties(Exchange Msg = null)
        {
            try
            {
                if ((PropertiesXmlObject == null) && (Msg == null))
                {
                    PropertiesXmlObject = new XmlDocument();
                    // The file is read fully into a string and then parsed from a StringReader.
                    PropertiesXmlObject.Load(new StringReader(File.ReadAllText(Path.Combine(DefaultAppDirectories(AppDirectories.Config), PropertiesFile))));
                    return PropertiesXmlObject;
                }
                else
                {
                    if ((PropertiesXmlObject != null) && (Msg == null))
                    {
                        return PropertiesXmlObject;
                    }
                    else
                    {
                        if ((Msg != null) && (Msg.DestinationXml == null))
                        {
                            Msg.DestinationXml = new XmlDocument();
                            Msg.DestinationXml.Load(new StringReader(File.ReadAllText(Path.Combine(Msg.Destination, PropertiesFile))));
                            return Msg.DestinationXml;
                        }
                        else
                        {
                            if ((Msg != null) && (Msg.DestinationXml != null))
                            {
                                return Msg.DestinationXml;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Attaches a freshly built document either to a Msg with no DestinationXml, or to the
        /// cache when nothing is cached and no Msg is given. The cache case also marks it pending
        /// for the timer. In every other case nothing changes, so an already loaded document is
        /// never replaced. The method returns true on all paths.
        /// </summary>
        public static bool SavePropertiesInitial(XmlDocument Xml, Exchange Msg = null)
        {
            try
            {
                if ((Msg != null) && (Msg.DestinationXml == null))
                {
                    Msg.DestinationXml = Xml;
                    return true;
                }
                else
                {
                    if ((PropertiesXmlObject == null) && (Msg == null))
                    {
                        PropertiesXmlObject = Xml;
                        PropertiesXmlObjectSaveToDiskPending = true;

                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e, "Save initial properties failed");
            }

            return true;
        }

        /// <summary>
        /// With a Msg whose DestinationDone is true, it writes Msg.DestinationXml to
        /// Msg.Destination immediately. Any other call only raises the pending flag, so the
        /// internal document is saved on the next timer tick. Exceptions are logged and true is
        /// still returned.
        /// </summary>
        public static bool SaveProperties(Exchange Msg = null)
        {
            try
            {
                if ((Msg != null) && (Msg.DestinationDone == true))
                {
                    XmlToDisc(Msg.DestinationXml, Msg.Destination);
                    logger.Info("Save external properties done");
                    return true;
                }
                else
                {
                    PropertiesXmlObjectSaveToDiskPending = true;
                }
            }
            catch (Exception e)
            {
                logger.Error(e, "Save properties failed");
            }

            return true;
        }

        /// <summary>
        /// The disk write happens only while InstanceIsInDesignerMode is true, although the pending
        /// flag is cleared either way. If XmlToDisc throws, the flag stays set and the next timer
        /// tick retries.
        /// </summary>
        public static void SaveInternalPropertiesToDisc()
        {
            try
            {
                if (InstanceIsInDesignerMode)
                {
                    XmlToDisc(PropertiesXmlObject, DefaultAppDirectories(AppDirectories.Config));
                    logger.Info("Save properties done");
                }

                PropertiesXmlObjectSaveToDiskPending = false;
            }
            catch (Exception e)
            {
                logger.Error(e, "Save internal properties failed");
            }
        }

        /// <summary>
        /// Serializes the whole document to properties.xml.writing first, then copies it over
        /// properties.xml with overwrite and deletes the temporary file. This way a failure during
        /// Save leaves the previous properties.xml untouched.
        /// </summary>
        private static void XmlToDisc(XmlDocument Xml, string DestinationPath)
        {
            Xml.Save(Path.Combine(DestinationPath, PropertiesFile + FileCreatingExtension));
            File.Copy(Path.Combine(DestinationPath, PropertiesFile + FileCreatingExtension), Path.Combine(DestinationPath, PropertiesFile), true);
            File.Delete(Path.Combine(DestinationPath, PropertiesFile + FileCreatingExtension));
        }

        /// <summary>
        /// Timer callback with an unused state argument. It saves only when a save is pending and a
        /// document is cached, and SaveInternalPropertiesToDisc catches its own exceptions.
        /// </summary>
        private static void CheckEvery2Seconds(Object CallBack)
        {
            if (PropertiesXmlObjectSaveToDiskPending && (PropertiesXmlObject != null))
            {
                SaveInternalPropertiesToDisc();
            }
        }

        /// <summary>
        /// Joins the ApplicationData special folder, AppFolder and the subfolder. For example,
        /// Config gives ApplicationData\Scripty\config. Logo has no case and yields null, which
        /// makes Path.Combine throw if a caller passes that result on.
        /// </summary>
        public static string DefaultAppDirectories(AppDirectories AppDirectory)
        {
            string directory = null;

            switch (AppDirectory)
            {
                case AppDirectories.Root:
                    directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppFolder);
                    break;

                case AppDirectories.Config:
                    directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppFolder, ConfigFolder);
                    break;

                case AppDirectories.Work:
                    directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppFolder, WorkFolder);
                    break;

                case AppDirectories.Repository:
                    directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppFolder, RepositoryFolder);
                    break;

                case AppDirectories.Log:
                    directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppFolder, LogFolder);
                    break;

                case AppDirectories.Temp:
                    directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppFolder, TempFolder);
                    break;

                case AppDirectories.Data:
                    directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppFolder, DataFolder);
                    break;

                case AppDirectories.Archive:
                    directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppFolder, ArchiveFolder);
                    break;

                case AppDirectories.Update:
                    directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppFolder, UpdateFolder);
                    break;
            }

            return directory;
        }

        /// <summary>
        /// Produces timestamp_processId_Scripty_App.log, or _Service.log for a background run. For
        /// process 4120 in the foreground, the result is the 17-digit start timestamp followed by
        /// _4120_Scripty_App.log.
        /// </summary>
        public static string GetDefaultLogFileName()
        {
            return LogFileStartTimestamp + "_" + (Process.GetCurrentProcess().Id) + "_" + AppName + "_" + (Program.IsAppInForeground ? RunningAsApp : RunningAsService) + LogFileExtension;
        }

        /// <summary>
        /// The shared properties cache. It stays null until LoadProperties or SavePropertiesInitial
        /// sets it.
        /// </summary>
        private static XmlDocument PropertiesXmlObject = null;

        /// <summary>
        /// Set by SaveProperties and SavePropertiesInitial, and cleared by
        /// SaveInternalPropertiesToDisc once it finishes without an exception.
        /// </summary>
        public static bool PropertiesXmlObjectSaveToDiskPending = false;

        /// <summary>
        /// Gates the disk write in SaveInternalPropertiesToDisc.
        /// </summary>
        public static bool InstanceIsInDesignerMode = false;

        /// <summary>
        /// Fires immediately and then every 2000 ms on a thread-pool thread. Keeping it in a static
        /// field keeps the timer referenced for the life of the process.
        /// </summary>
        private static System.Threading.Timer Timer = new System.Threading.Timer(new System.Threading.TimerCallback(CheckEvery2Seconds), null, 0, 2000);

        /// <summary>
        /// Initialized after LogFileStartTimestamp because field initializers in this file run in
        /// textual order. WithProperty attaches the log file path to every event from this logger,
        /// which is what the config's event-properties lookup reads.
        /// </summary>
        private static NLog.Logger logger = LogManager.GetCurrentClassLogger().WithProperty(LogFileProperty, Path.Combine(DefaultAppDirectories(AppDirectories.Log), GetDefaultLogFileName()));
    }
}
