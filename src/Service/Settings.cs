/*
 * Reads and writes the app's user settings as text elements under Scripty/settings in the XML
 * properties document that Model loads and saves. Each setting has a getter and a setter. The
 * getter returns the stored text, or a bool for the four PowerShell flags, and adds the default
 * when the element is missing. The setter creates the element if needed, writes only a changed
 * value, stamps a changed attribute and saves. Edit is the single entry point by element name: it
 * checks a proposed value against that setting's accepted form, calls the setter only when the
 * value passes, and returns what the getter then reports. Collection lists each element name with
 * its title, tooltip and default, and the same defaults are repeated inside the getters.
 */
using System.Xml;
using System.Text.RegularExpressions;

namespace Scripty.Service
{
    /// <summary>
    /// Holds no instance state, since every member is static. The settings live only in the XML
    /// document Model provides, and callers reach them through Edit or through the paired getter
    /// and setter methods.
    /// </summary>
    class Settings
    {
        /// <summary>
        /// NLog logger for this class, tagged with a ScriptyLogFile property. Its value joins
        /// Model's log directory with Model's default log file name, and the path is computed once,
        /// when the class is first initialized.
        /// </summary>
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger().WithProperty("ScriptyLogFile", Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Log), Model.GetDefaultLogFileName()));

        #region Variables

        /// <summary>
        /// The title and tooltip constants are only display texts for the second and third columns
        /// of Collection. Rewording them does not change the XML element names in the first column,
        /// which the getters, setters and Edit hard-code separately.
        /// </summary>
        private const string settingsTitle_defaultEditor = "Default script editor";
        private const string settingsTitle_defaultImport = "Default import path";
        private const string settingsTitle_defaultExport = "Default export path";
        private const string settingsTitle_colorHighlight = "App highlight color";
        private const string settingsTitle_colorComposition = "App color composition";
        private const string settingsTitle_powershellDebug = "PowerShell debug mode is";
        private const string settingsTitle_powershellVerbose = "PowerShell verbose mode is";
        private const string settingsTitle_powershellWarning = "PowerShell warning mode is";
        private const string settingsTitle_powershellProgress = "PowerShell progress mode is";
        private const string settingsTitle_maxVisibleStreamLinks = "Max visible lines in app console is";
        private const string settingsTitle_maxActiveStreamLinks = "Max active stored lines in app console befor send to archive";
        private const string settingsTitle_guiUpdateConsole = "Update app console in gui every x milliseconds";
        private const string settingsTitle_guiUpdateTaskIndicator = "Update app task indications in gui every x milliseconds";
        private const string settingsTitle_maxVisibleTrailRows = "Max visible trails";
        private const string settingsTitle_maxWaitBeforeShutDownApp = "Max wait before force to shut down app in x milliseconds";
        /// <summary>
        /// Lists the same four names that Edit accepts for colorComposition. The check there is
        /// exact and case-sensitive, so this tooltip and that check have to be changed together.
        /// </summary>
        private const string settingsTooltip_colorComposition = "Accepted: standard | dark | gator | disco ";
        private const string settingsTooltip_path = "Accepted: Path to...";
        private const string settingsTooltip_trueFalse = "Accepted: true | false ";
        /// <summary>
        /// Describes the colorHighlight rule in Edit: standard, disco, or # followed by hex digits.
        /// Edit also accepts the three-digit short form, such as #fa0, besides the six-digit one.
        /// </summary>
        private const string settingsTooltip_color = "Accepted: standard | Color hex code #****** | disco ";
        /// <summary>
        /// Number here means what Edit checks with ^\d+$: one or more digits, with no sign, decimal
        /// point or spaces.
        /// </summary>
        private const string settingsTooltip_number = "Accepted: Number ";

        /// <summary>
        /// Each row holds four strings in fixed order: XML element name, title, tooltip, default
        /// value. The element names must equal the case labels in Edit and the XmlElement locals in
        /// the getters and setters; the trail row, for example, uses maxTrailRows and not the
        /// method name. The defaults must match each getter's DefaultValue, so 200 for
        /// maxVisibleStreamLinks appears here, in MaxVisibleStreamLinks and in
        /// MaxVisibleStreamLinksDefault.
        /// </summary>
        public static string[][] Collection = new string[][]
        {                                                                                                                                                    // First is always the Xml element
            new[] { "colorComposition",                 settingsTitle_colorComposition,                                 settingsTooltip_colorComposition,   "standard" },
            new[] { "colorHighlight",                   settingsTitle_colorHighlight,                                   settingsTooltip_color,              "standard" },
            new[] { "defaultEditor",                    settingsTitle_defaultEditor,                                    settingsTooltip_path,               "notepad.exe" },
            new[] { "defaultImport",                    settingsTitle_defaultImport,                                    settingsTooltip_path,               Model.propertiesValue_defaultImport },
            new[] { "defaultExport",                    settingsTitle_defaultExport,                                    settingsTooltip_path,               Model.propertiesValue_defaultExport },
            new[] { "powershellDebug",                  settingsTitle_powershellDebug,                                  settingsTooltip_trueFalse,          "false" },
            new[] { "powershellVerbose",                settingsTitle_powershellVerbose,                                settingsTooltip_trueFalse,          "false" },
            new[] { "powershellWarning",                settingsTitle_powershellWarning,                                settingsTooltip_trueFalse,          "false" },
            new[] { "powershellProgress",               settingsTitle_powershellProgress,                               settingsTooltip_trueFalse,          "false" },
            new[] { "maxVisibleStreamLinks",            settingsTitle_maxVisibleStreamLinks,                            settingsTooltip_number,             "200" },
            new[] { "maxActiveStreamLinks",             settingsTitle_maxActiveStreamLinks,                             settingsTooltip_number,             "10000" },
            new[] { "guiUpdateConsole",                 settingsTitle_guiUpdateConsole,                                 settingsTooltip_number,             "50" },
            new[] { "guiUpdateTaskIndicator",           settingsTitle_guiUpdateTaskIndicator,                           settingsTooltip_number,             "50" },
            new[] { "maxTrailRows",                     settingsTitle_maxVisibleTrailRows,                              settingsTooltip_number,             "200" },
            new[] { "maxWaitBeforeShutDown",            settingsTitle_maxWaitBeforeShutDownApp,                         settingsTooltip_number,             "5000" },
        };

        /// <summary>
        /// Plain static auto-property with no logic of its own. It starts as null and keeps
        /// whatever a caller last assigned, and that value is shared app-wide because the property
        /// is static.
        /// </summary>
        public static string? ItemIsEditing { get; set; }

        #endregion Variables

        #region Methods

        /// <summary>
        /// Takes an element name from Collection's first column and an optional new value. With
        /// Value null it only reads. With a value it validates it, writes it through the matching
        /// setter if it passes, and returns what the getter reports afterwards. An invalid value is
        /// dropped without error, so a caller can tell that it was rejected only by comparing the
        /// returned text with what it sent.
        /// </summary>
        public static string? Edit(string SettingsKey, string? Value = null)
        {
            // Case labels are exact, case-sensitive element names. A key such as ColorComposition,
            // with a capital C, falls through to default.
            switch (SettingsKey)
            {
                #region Gui

                case "colorComposition":
                    // Only the four exact lowercase names pass. For example, Value Dark fails the
                    // check, nothing is written, and the composition already stored is returned.
                    if (Value == "standard" || Value == "dark" || Value == "gator" || Value == "disco")
                    {
                        // Value is known to be non-null here because it just compared equal to a
                        // literal.
                        SetColorComposition(Value);
                    }
                    // Reads back instead of echoing Value, so the result reflects the document
                    // after any write. The bool that the setter returns is not used.
                    return ColorComposition();

                case "colorHighlight":
                    // && binds tighter than ||, so the test is (non-null and hex match) or
                    // standard or disco, and a null Value fails all three. The pattern takes #
                    // plus one or two groups of three hex digits: #1a2B3c and #fa0 pass, while
                    // #1234 fails because four digits are neither three nor six.
                    if (Value is not null && Regex.Match(Value, @"^#(?:[0-9a-fA-F]{3}){1,2}$", RegexOptions.IgnoreCase).Success || (Value == "standard" || Value == "disco"))
                    {
                        SetColorHighlight(Value);
                    }
                    return ColorHighlight();

                case "defaultEditor":
                    // The editor and the two paths accept any non-null string, including an empty
                    // one. Writing an empty value over a stored one makes the getter return null
                    // afterwards, because the getters treat empty text as no value.
                    if (Value is not null)
                    {
                        SetDefaultEditor(Value);
                    }
                    return DefaultEditor();

                case "defaultImport":
                    // Same rule as the editor: any non-null text is stored, with no check that the
                    // path exists.
                    if (Value is not null)
                    {
                        SetDefaultImport(Value);
                    }
                    return DefaultImport();

                case "defaultExport":
                    if (Value is not null)
                    {
                        SetDefaultExport(Value);
                    }
                    return DefaultExport();

                case "powershellDebug":
                    // Only lowercase true or false are written, which matches the exact comparison
                    // in PowershellDebug. True with a capital T is rejected here, and the stored
                    // flag is returned unchanged.
                    if (Value == "true" || Value == "false")
                    {
                        SetPowershellDebug(Value);
                    }
                    // bool.ToString gives True or False, and ToLower turns that into the lowercase
                    // form the XML stores. The ! only silences the nullable warning.
                    return PowershellDebug().ToString()!.ToLower();

                case "powershellVerbose":
                    if (Value == "true" || Value == "false")
                    {
                        SetPowershellVerbose(Value);
                    }
                    return PowershellVerbose().ToString()!.ToLower();

                case "powershellWarning":
                    if (Value == "true" || Value == "false")
                    {
                        SetPowershellWarning(Value);
                    }
                    return PowershellWarning().ToString()!.ToLower();

                case "powershellProgress":
                    if (Value == "true" || Value == "false")
                    {
                        SetPowershellProgress(Value);
                    }
                    return PowershellProgress().ToString()!.ToLower();

                case "maxVisibleStreamLinks":
                    // ^\d+$ requires the whole string to be digits, so -5, 1.5 and empty text are
                    // rejected. Leading zeros such as 007 pass and are stored as typed. In .NET,
                    // \d also matches non-ASCII decimal digits, and IgnoreCase has no effect on
                    // digits.
                    if (Value is not null && Regex.Match(Value, @"^\d+$", RegexOptions.IgnoreCase).Success)
                    {
                        SetMaxVisibleStreamLinks(Value);
                    }
                    // Returned as the stored text; no conversion to int happens in this method or
                    // in Edit.
                    return MaxVisibleStreamLinks();

                case "maxActiveStreamLinks":
                    if (Value is not null && Regex.Match(Value, @"^\d+$", RegexOptions.IgnoreCase).Success)
                    {
                        SetMaxActiveStreamLinks(Value);
                    }
                    return MaxActiveStreamLinks();

                case "guiUpdateConsole":
                    if (Value is not null && Regex.Match(Value, @"^\d+$", RegexOptions.IgnoreCase).Success)
                    {
                        SetGuiUpdateConsole(Value);
                    }
                    return GuiUpdateConsole();

                case "guiUpdateTaskIndicator":
                    if (Value is not null && Regex.Match(Value, @"^\d+$", RegexOptions.IgnoreCase).Success)
                    {
                        SetGuiUpdateTaskIndicator(Value);
                    }
                    return GuiUpdateTaskIndicator();

                case "maxTrailRows":
                    // The key maxTrailRows pairs with SetMaxVisibleTrailRows and
                    // MaxVisibleTrailRows. The case label follows the XML element name, not the
                    // method name.
                    if (Value is not null && Regex.Match(Value, @"^\d+$", RegexOptions.IgnoreCase).Success)
                    {
                        SetMaxVisibleTrailRows(Value);
                    }
                    return MaxVisibleTrailRows();

                case "maxWaitBeforeShutDown":
                    // Same pairing as above: the key maxWaitBeforeShutDown maps to the ShutDownApp
                    // methods.
                    if (Value is not null && Regex.Match(Value, @"^\d+$", RegexOptions.IgnoreCase).Success)
                    {
                        SetMaxWaitBeforeShutDownApp(Value);
                    }
                    return MaxWaitBeforeShutDownApp();
                #endregion Gui

                // Any name not listed above leaves the switch here, and the method returns null
                // without touching the document.
                default:
                    break;
            }
            return null;
        }

        #region Color composition in gui

        /// <summary>
        /// Fixed name strings equal to the values Edit accepts for colorComposition, so each
        /// spelling is defined in one place.
        /// </summary>
        public static string ColorCompositionStandard()
        {
            return "standard";
        }

        public static string ColorCompositionDark()
        {
            return "dark";
        }

        public static string ColorCompositionGator()
        {
            return "gator";
        }

        public static string ColorCompositionDisco()
        {
            return "disco";
        }

        /// <summary>
        /// It writes nothing despite its Set prefix. It only returns a randomly picked composition
        /// name, which has to be passed to SetColorComposition or Edit to be stored.
        /// </summary>
        public static string? SetRandomColorComposition()
        {
            // Next(0, 3) excludes its upper bound, so it yields 0, 1 or 2 and disco is never
            // picked. A new Random is created on each call.
            switch (new Random().Next(0, 3))
            {
                case 0:
                    return "standard";

                case 1:
                    return "dark";

                case 2:
                    return "gator";
            }
            // Needed because the compiler does not treat a switch on int as exhaustive. The three
            // cases above cover every value that Next(0, 3) can return.
            return null;
        }

        #endregion Color composition in gui

        #region Default values

        /// <summary>
        /// Integer forms of the numeric defaults, parsed from the same literals that Collection and
        /// each getter's DefaultValue use. When a default changes, all three places have to change
        /// together.
        /// </summary>
        public static int MaxVisibleStreamLinksDefault()
        {
            // int.Parse on a fixed digit literal cannot fail. It gives 200, equal to the
            // maxVisibleStreamLinks default.
            return int.Parse("200");
        }

        public static int MaxActiveStreamLinksDefault()
        {
            // 10000 matches the maxActiveStreamLinks row in Collection and the DefaultValue in
            // MaxActiveStreamLinks.
            return int.Parse("10000");
        }

        public static int GuiUpdateConsoleDefault()
        {
            // 50 matches guiUpdateConsole, which Collection's title gives in milliseconds.
            return int.Parse("50");
        }

        public static int GuiUpdateTaskIndicatorDefault()
        {
            return int.Parse("50");
        }

        public static int MaxVisibleTrailRowsDefault()
        {
            return int.Parse("200");
        }

        public static int MaxWaitBeforeShutDownAppDefault()
        {
            // 5000 matches the maxWaitBeforeShutDown row, which Collection's title also gives in
            // milliseconds.
            return int.Parse("5000");
        }

        #endregion Default values

        #region Logic

        #region Method: Color composition

        /// <summary>
        /// Getter pattern shared by every reader below. If the document loads and
        /// Scripty/settings/colorComposition exists with non-empty text, that text is returned. An
        /// element that exists but is empty yields null. A missing element is created and filled
        /// with the default through the setter. If LoadProperties gives null, nothing is read or
        /// written and null is returned.
        /// </summary>
        public static string? ColorComposition()
        {
            // Must equal the name used in SetColorComposition and in the colorComposition row of
            // Collection. A mismatch would make the getter and setter work on different elements.
            String XmlElement = "colorComposition";
            // Written through the setter only when the element is missing, not when it is present
            // but empty.
            String DefaultValue = "standard";

            // LoadProperties is called again for each check and read instead of being held in a
            // local. Each step therefore sees whatever that call returns at that moment.
            if (Model.LoadProperties() is not null)
            {
                if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is not null)
                {
                    // Empty text counts as unset. For example, <colorComposition/> gives null
                    // here, not the standard default.
                    if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != "")
                    {
                        return Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText;
                    }
                }
                else
                {
                    // Adds the default to the document and saves it. The setter appends the
                    // element under Scripty/settings first, so the element exists for the next
                    // lookup in that document.
                    SetColorComposition(DefaultValue);
                    ColorComposition();
                }
            }
            return null;
        }

        /// <summary>
        /// Setter pattern shared by every writer below: load the document, add the element under
        /// Scripty/settings if it is missing, and replace the stored text only when it differs. A
        /// change also stamps a changed attribute from Model.SetXmlDateTime and returns
        /// SaveProperties' result. False can mean no document or no change: setting standard when
        /// standard is already stored returns false and saves nothing.
        /// </summary>
        public static bool SetColorComposition(string ColorComposition)
        {
            String XmlElement = "colorComposition";

            if (Model.LoadProperties() is not null)
            {
                // The edits below go into this document, but SaveProperties is called without it.
                // They are persisted only insofar as LoadProperties returns the instance that
                // Model saves.
                XmlDocument PropertiesDocument = Model.LoadProperties()!;

                // Check does key exist, else create it
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is null)
                {
                    // XmlElement in type position names the System.Xml type, while the argument
                    // XmlElement is the local string holding the element name. The new element
                    // starts with empty text.
                    XmlElement PathElement = PropertiesDocument.CreateElement(XmlElement);
                    // The ! assumes Scripty/settings already exists. If it does not, AppendChild
                    // is called on null and throws NullReferenceException.
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings"))!.AppendChild(PathElement);
                }

                // Assign and save: is value not the same as in memory?
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != ColorComposition)
                {
                    // The comparison is exact, so standard versus Standard counts as a change and
                    // is written. An empty value meeting a newly created empty element counts as
                    // unchanged, so this call does not save that new element.
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText = ColorComposition;
                    ((XmlElement)PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!).SetAttribute("changed", Model.SetXmlDateTime());
                    // Returns SaveProperties' bool unchanged. The text and the changed attribute
                    // are already set in the document before the save is attempted.
                    return Model.SaveProperties();
                }
            }
            // Reached when no document is available or the stored text already equals the value.
            return false;
        }

        #endregion Color composition

        #region Method: Color highlight

        /// <summary>
        /// Same pattern as ColorComposition, applied to the colorHighlight element. The text comes
        /// back exactly as stored, so #fa0 is not expanded to six digits.
        /// </summary>
        public static string? ColorHighlight()
        {
            String XmlElement = "colorHighlight";
            String DefaultValue = "standard";

            if (Model.LoadProperties() is not null)
            {
                if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is not null)
                {
                    if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != "")
                    {
                        return Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText;
                    }
                }
                else
                {
                    SetColorHighlight(DefaultValue);
                    ColorHighlight();
                }
            }
            return null;
        }

        /// <summary>
        /// The parameter named ColorComposition carries the highlight value. It is written to
        /// colorHighlight, not to the composition element.
        /// </summary>
        public static bool SetColorHighlight(string ColorComposition)
        {
            String XmlElement = "colorHighlight";

            if (Model.LoadProperties() is not null)
            {
                XmlDocument PropertiesDocument = Model.LoadProperties()!;

                // Check does key exist, else create it
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is null)
                {
                    XmlElement PathElement = PropertiesDocument.CreateElement(XmlElement);
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings"))!.AppendChild(PathElement);
                }

                // Assign and save: is value not the same as in memory?
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != ColorComposition)
                {
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText = ColorComposition;
                    ((XmlElement)PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!).SetAttribute("changed", Model.SetXmlDateTime());
                    // Saves only after the text and the changed stamp differ from before. An
                    // unchanged highlight goes on to return false below.
                    return Model.SaveProperties();
                }
            }
            return false;
        }

        #endregion Color highlight

        #region Method: Default editor

        /// <summary>
        /// Returns the stored editor text as is. The default notepad.exe is a bare file name, and
        /// no existence check happens here.
        /// </summary>
        public static string? DefaultEditor()
        {
            String XmlElement = "defaultEditor";
            String DefaultValue = "notepad.exe";

            if (Model.LoadProperties() is not null)
            {
                if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is not null)
                {
                    if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != "")
                    {
                        return Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText;
                    }
                }
                else
                {
                    SetDefaultEditor(DefaultValue);
                    // Reads the element that the setter just added, with the same empty-text and
                    // missing-element rules.
                    DefaultEditor();
                }
            }
            return null;
        }

        /// <summary>
        /// Accepts any string, including an empty one or a path that does not exist. Edit passes
        /// every non-null value straight through to here.
        /// </summary>
        public static bool SetDefaultEditor(string PathToEditor)
        {
            String XmlElement = "defaultEditor";

            if (Model.LoadProperties() is not null)
            {
                XmlDocument PropertiesDocument = Model.LoadProperties()!;

                // Check does key exist, else create it
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is null)
                {
                    XmlElement PathElement = PropertiesDocument.CreateElement(XmlElement);
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings"))!.AppendChild(PathElement);
                }

                // Assign and save: is value not the same as in memory?
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != PathToEditor)
                {
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText = PathToEditor;
                    ((XmlElement)PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!).SetAttribute("changed", Model.SetXmlDateTime());
                    return Model.SaveProperties();
                }
            }
            return false;
        }

        #endregion Method: Default editor

        #region Method: Default import path

        /// <summary>
        /// The default comes from Model.propertiesValue_defaultImport, the same value that
        /// Collection's defaultImport row uses. Changing it in Model updates both places.
        /// </summary>
        public static string? DefaultImport()
        {
            String XmlElement = "defaultImport";
            String DefaultValue = Model.propertiesValue_defaultImport;

            if (Model.LoadProperties() is not null)
            {
                if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is not null)
                {
                    if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != "")
                    {
                        return Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText;
                    }
                }
                else
                {
                    SetDefaultImport(DefaultValue);
                    DefaultImport();
                }
            }
            return null;
        }

        /// <summary>
        /// This setter adds Scripty/settings/defaultImport when it is missing, which needs the
        /// settings node to exist already.
        /// </summary>
        public static bool SetDefaultImport(string ImportPath)
        {
            // Element name shared with DefaultImport and Collection. Otherwise the write follows
            // the same steps as SetColorComposition.
            String XmlElement = "defaultImport";

            if (Model.LoadProperties() is not null)
            {
                XmlDocument PropertiesDocument = Model.LoadProperties()!;

                // Check does key exist, else create it
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is null)
                {
                    XmlElement PathElement = PropertiesDocument.CreateElement(XmlElement);
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings"))!.AppendChild(PathElement);
                }

                // Assign and save: is value not the same as in memory?
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != ImportPath)
                {
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText = ImportPath;
                    ((XmlElement)PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!).SetAttribute("changed", Model.SetXmlDateTime());
                    return Model.SaveProperties();
                }
            }
            return false;
        }

        #endregion Method: Default import path

        #region Method: Default export path

        /// <summary>
        /// Mirror of DefaultImport for the export path, with its default taken from
        /// Model.propertiesValue_defaultExport.
        /// </summary>
        public static string? DefaultExport()
        {
            String XmlElement = "defaultExport";
            String DefaultValue = Model.propertiesValue_defaultExport;

            if (Model.LoadProperties() is not null)
            {
                if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is not null)
                {
                    if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != "")
                    {
                        return Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText;
                    }
                }
                else
                {
                    SetDefaultExport(DefaultValue);
                    DefaultExport();
                }
            }
            return null;
        }

        /// <summary>
        /// This setter adds Scripty/settings/defaultExport when it is missing, which needs the
        /// settings node to exist already.
        /// </summary>
        public static bool SetDefaultExport(string ExportPath)
        {
            // Keep this equal to the name in DefaultExport and in Collection's defaultExport row.
            String XmlElement = "defaultExport";

            if (Model.LoadProperties() is not null)
            {
                XmlDocument PropertiesDocument = Model.LoadProperties()!;

                // Check does key exist, else create it
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is null)
                {
                    XmlElement PathElement = PropertiesDocument.CreateElement(XmlElement);
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings"))!.AppendChild(PathElement);
                }

                // Assign and save: is value not the same as in memory?
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != ExportPath)
                {
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText = ExportPath;
                    ((XmlElement)PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!).SetAttribute("changed", Model.SetXmlDateTime());
                    return Model.SaveProperties();
                }
            }
            return false;
        }

        #endregion Method: Default export path

        #region Method: Powershell debug mode

        /// <summary>
        /// Bool form of the getter pattern, which returns true only when the stored text is exactly
        /// true. It returns false for false, for any other text such as True or 1, for an empty
        /// element, and when no document loads. A caller therefore cannot tell a stored false from
        /// a missing value.
        /// </summary>
        public static bool PowershellDebug()
        {
            String XmlElement = "powershellDebug";
            // Stored as the string false, the same text that Edit and the setter use.
            String DefaultValue = "false";

            if (Model.LoadProperties() is not null)
            {
                if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is not null)
                {
                    if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != "")
                    {
                        // Exact, case-sensitive comparison with the lowercase form that Edit
                        // writes.
                        if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText == "true")
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    // Adds false when the element is missing, and this branch then ends at the
                    // return false below.
                    SetPowershellDebug(DefaultValue);
                    PowershellDebug();
                }
            }
            return false;
        }

        /// <summary>
        /// Takes the text form, not a bool. Edit lets only true or false through, but a direct
        /// caller can store any string, which PowershellDebug then reads as false unless it is
        /// exactly true.
        /// </summary>
        public static bool SetPowershellDebug(string Bool)
        {
            String XmlElement = "powershellDebug";

            if (Model.LoadProperties() is not null)
            {
                XmlDocument PropertiesDocument = Model.LoadProperties()!;

                // Check does key exist, else create it
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is null)
                {
                    XmlElement PathElement = PropertiesDocument.CreateElement(XmlElement);
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings"))!.AppendChild(PathElement);
                }

                // Assign and save: is value not the same as in memory?
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != Bool)
                {
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText = Bool;
                    ((XmlElement)PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!).SetAttribute("changed", Model.SetXmlDateTime());
                    return Model.SaveProperties();
                }
            }
            return false;
        }

        #endregion Method: Power shell debug mode

        #region Method: Powershell verbose mode

        /// <summary>
        /// Same reading rule as PowershellDebug, for the powershellVerbose element: only the exact
        /// text true gives true.
        /// </summary>
        public static bool PowershellVerbose()
        {
            String XmlElement = "powershellVerbose";
            String DefaultValue = "false";

            if (Model.LoadProperties() is not null)
            {
                if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is not null)
                {
                    if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != "")
                    {
                        if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText == "true")
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    // A missing element is given false, and the method returns false.
                    SetPowershellVerbose(DefaultValue);
                    PowershellVerbose();
                }
            }
            return false;
        }

        /// <summary>
        /// Writes the given text to powershellVerbose under the shared setter rules. The changed
        /// attribute is stamped only when the text differs.
        /// </summary>
        public static bool SetPowershellVerbose(string Bool)
        {
            String XmlElement = "powershellVerbose";

            if (Model.LoadProperties() is not null)
            {
                XmlDocument PropertiesDocument = Model.LoadProperties()!;

                // Check does key exist, else create it
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is null)
                {
                    XmlElement PathElement = PropertiesDocument.CreateElement(XmlElement);
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings"))!.AppendChild(PathElement);
                }

                // Assign and save: is value not the same as in memory?
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != Bool)
                {
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText = Bool;
                    ((XmlElement)PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!).SetAttribute("changed", Model.SetXmlDateTime());
                    return Model.SaveProperties();
                }
            }
            return false;
        }

        #endregion Powershell verbose mode

        #region Method: Powershell warning mode

        /// <summary>
        /// Reads powershellWarning with the same exact-true rule. An element holding TRUE reads as
        /// false.
        /// </summary>
        public static bool PowershellWarning()
        {
            String XmlElement = "powershellWarning";
            String DefaultValue = "false";

            if (Model.LoadProperties() is not null)
            {
                if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is not null)
                {
                    if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != "")
                    {
                        if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText == "true")
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    // Adds false for a missing powershellWarning element and then falls through to
                    // return false.
                    SetPowershellWarning(DefaultValue);
                    PowershellWarning();
                }
            }
            return false;
        }

        /// <summary>
        /// Writer for powershellWarning. It returns false both when the document is missing and
        /// when the stored text already equals Bool.
        /// </summary>
        public static bool SetPowershellWarning(string Bool)
        {
            String XmlElement = "powershellWarning";

            if (Model.LoadProperties() is not null)
            {
                XmlDocument PropertiesDocument = Model.LoadProperties()!;

                // Check does key exist, else create it
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is null)
                {
                    XmlElement PathElement = PropertiesDocument.CreateElement(XmlElement);
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings"))!.AppendChild(PathElement);
                }

                // Assign and save: is value not the same as in memory?
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != Bool)
                {
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText = Bool;
                    ((XmlElement)PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!).SetAttribute("changed", Model.SetXmlDateTime());
                    return Model.SaveProperties();
                }
            }
            return false;
        }

        #endregion Powershell warning mode

        #region Method: Powershell progress mode

        /// <summary>
        /// Reads powershellProgress under the same rule. Only the lowercase text true enables it.
        /// </summary>
        public static bool PowershellProgress()
        {
            String XmlElement = "powershellProgress";
            String DefaultValue = "false";

            if (Model.LoadProperties() is not null)
            {
                if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is not null)
                {
                    if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != "")
                    {
                        if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText == "true")
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    // Adds false when the element is missing, which matches the getter's own
                    // fallback result.
                    SetPowershellProgress(DefaultValue);
                    PowershellProgress();
                }
            }
            return false;
        }

        /// <summary>
        /// Writer for powershellProgress. A value already equal to the stored text causes no save
        /// and no new changed stamp.
        /// </summary>
        public static bool SetPowershellProgress(string Bool)
        {
            String XmlElement = "powershellProgress";

            if (Model.LoadProperties() is not null)
            {
                XmlDocument PropertiesDocument = Model.LoadProperties()!;

                // Check does key exist, else create it
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is null)
                {
                    XmlElement PathElement = PropertiesDocument.CreateElement(XmlElement);
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings"))!.AppendChild(PathElement);
                }

                // Assign and save: is value not the same as in memory?
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != Bool)
                {
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText = Bool;
                    ((XmlElement)PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!).SetAttribute("changed", Model.SetXmlDateTime());
                    return Model.SaveProperties();
                }
            }
            return false;
        }

        #endregion Powershell progress mode

        #region Method: Max visible stream links

        /// <summary>
        /// Returns the count as text, while MaxVisibleStreamLinksDefault holds the int form of the
        /// same 200. For example, a stored
        /// &lt;maxVisibleStreamLinks&gt;300&lt;/maxVisibleStreamLinks&gt; returns 300, and an empty
        /// element returns null.
        /// </summary>
        public static string? MaxVisibleStreamLinks()
        {
            String XmlElement = "maxVisibleStreamLinks";
            String DefaultValue = "200";

            if (Model.LoadProperties() is not null)
            {
                if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is not null)
                {
                    if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != "")
                    {
                        return Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText;
                    }
                }
                else
                {
                    // Adds 200 as text when the element is missing.
                    SetMaxVisibleStreamLinks(DefaultValue);
                    MaxVisibleStreamLinks();
                }
            }
            return null;
        }

        /// <summary>
        /// Has no numeric check of its own; only Edit applies ^\d+$. A direct call therefore stores
        /// any string as given.
        /// </summary>
        public static bool SetMaxVisibleStreamLinks(string Number)
        {
            String XmlElement = "maxVisibleStreamLinks";

            if (Model.LoadProperties() is not null)
            {
                XmlDocument PropertiesDocument = Model.LoadProperties()!;

                // Check does key exist, else create it
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is null)
                {
                    XmlElement PathElement = PropertiesDocument.CreateElement(XmlElement);
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings"))!.AppendChild(PathElement);
                }

                // Assign and save: is value not the same as in memory?
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != Number)
                {
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText = Number;
                    ((XmlElement)PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!).SetAttribute("changed", Model.SetXmlDateTime());
                    return Model.SaveProperties();
                }
            }
            return false;
        }

        #endregion Method: Max visible stream links

        #region Method: Max active stream links

        /// <summary>
        /// Text form of the 10000 default, which Collection's title describes as stored console
        /// lines kept before they are sent to the archive.
        /// </summary>
        public static string? MaxActiveStreamLinks()
        {
            String XmlElement = "maxActiveStreamLinks";
            String DefaultValue = "10000";

            if (Model.LoadProperties() is not null)
            {
                if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is not null)
                {
                    if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != "")
                    {
                        return Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText;
                    }
                }
                else
                {
                    SetMaxActiveStreamLinks(DefaultValue);
                    MaxActiveStreamLinks();
                }
            }
            return null;
        }

        /// <summary>
        /// Same writer pattern for maxActiveStreamLinks. The value is stored exactly as passed, so
        /// 020 stays 020.
        /// </summary>
        public static bool SetMaxActiveStreamLinks(string Number)
        {
            String XmlElement = "maxActiveStreamLinks";

            if (Model.LoadProperties() is not null)
            {
                XmlDocument PropertiesDocument = Model.LoadProperties()!;

                // Check does key exist, else create it
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is null)
                {
                    XmlElement PathElement = PropertiesDocument.CreateElement(XmlElement);
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings"))!.AppendChild(PathElement);
                }

                // Assign and save: is value not the same as in memory?
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != Number)
                {
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText = Number;
                    ((XmlElement)PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!).SetAttribute("changed", Model.SetXmlDateTime());
                    return Model.SaveProperties();
                }
            }
            return false;
        }

        #endregion Method: Max active stream links

        #region Method: Gui update console

        /// <summary>
        /// Interval text for the console refresh, 50 by default, which the title gives in
        /// milliseconds. It is returned unparsed.
        /// </summary>
        public static string? GuiUpdateConsole()
        {
            String XmlElement = "guiUpdateConsole";
            String DefaultValue = "50";

            if (Model.LoadProperties() is not null)
            {
                if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is not null)
                {
                    if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != "")
                    {
                        return Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText;
                    }
                }
                else
                {
                    // Adds 50 when the element is missing.
                    SetGuiUpdateConsole(DefaultValue);
                    GuiUpdateConsole();
                }
            }
            return null;
        }

        /// <summary>
        /// Writer for guiUpdateConsole. It returns false when the stored text already equals
        /// Number.
        /// </summary>
        public static bool SetGuiUpdateConsole(string Number)
        {
            String XmlElement = "guiUpdateConsole";

            if (Model.LoadProperties() is not null)
            {
                XmlDocument PropertiesDocument = Model.LoadProperties()!;

                // Check does key exist, else create it
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is null)
                {
                    XmlElement PathElement = PropertiesDocument.CreateElement(XmlElement);
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings"))!.AppendChild(PathElement);
                }

                // Assign and save: is value not the same as in memory?
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != Number)
                {
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText = Number;
                    ((XmlElement)PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!).SetAttribute("changed", Model.SetXmlDateTime());
                    return Model.SaveProperties();
                }
            }
            return false;
        }

        #endregion Method: Gui update console

        #region Method: Gui update task indicators

        /// <summary>
        /// Same as GuiUpdateConsole, but for the task indicator interval, which also defaults to
        /// 50.
        /// </summary>
        public static string? GuiUpdateTaskIndicator()
        {
            String XmlElement = "guiUpdateTaskIndicator";
            String DefaultValue = "50";

            if (Model.LoadProperties() is not null)
            {
                if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is not null)
                {
                    if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != "")
                    {
                        return Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText;
                    }
                }
                else
                {
                    SetGuiUpdateTaskIndicator(DefaultValue);
                    GuiUpdateTaskIndicator();
                }
            }
            return null;
        }

        /// <summary>
        /// Writer for guiUpdateTaskIndicator under the shared setter rules. It needs
        /// Scripty/settings to exist before the first write.
        /// </summary>
        public static bool SetGuiUpdateTaskIndicator(string Number)
        {
            String XmlElement = "guiUpdateTaskIndicator";

            if (Model.LoadProperties() is not null)
            {
                XmlDocument PropertiesDocument = Model.LoadProperties()!;

                // Check does key exist, else create it
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is null)
                {
                    XmlElement PathElement = PropertiesDocument.CreateElement(XmlElement);
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings"))!.AppendChild(PathElement);
                }

                // Assign and save: is value not the same as in memory?
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != Number)
                {
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText = Number;
                    ((XmlElement)PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!).SetAttribute("changed", Model.SetXmlDateTime());
                    return Model.SaveProperties();
                }
            }
            return false;
        }

        #endregion Method: Gui update task indicators

        #region Method: Max visible trail rows

        /// <summary>
        /// Reads the maxTrailRows element, with a default of 200. The method name says
        /// VisibleTrailRows, but the XML element and the Edit key are maxTrailRows.
        /// </summary>
        public static string? MaxVisibleTrailRows()
        {
            String XmlElement = "maxTrailRows";
            String DefaultValue = "200";

            if (Model.LoadProperties() is not null)
            {
                if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is not null)
                {
                    if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != "")
                    {
                        return Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText;
                    }
                }
                else
                {
                    SetMaxVisibleTrailRows(DefaultValue);
                    MaxVisibleTrailRows();
                }
            }
            return null;
        }

        /// <summary>
        /// Keep maxTrailRows here in step with MaxVisibleTrailRows and Collection, or reads and
        /// writes will split across two elements.
        /// </summary>
        public static bool SetMaxVisibleTrailRows(string Number)
        {
            String XmlElement = "maxTrailRows";

            if (Model.LoadProperties() is not null)
            {
                XmlDocument PropertiesDocument = Model.LoadProperties()!;

                // Check does key exist, else create it
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is null)
                {
                    XmlElement PathElement = PropertiesDocument.CreateElement(XmlElement);
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings"))!.AppendChild(PathElement);
                }

                // Assign and save: is value not the same as in memory?
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != Number)
                {
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText = Number;
                    ((XmlElement)PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!).SetAttribute("changed", Model.SetXmlDateTime());
                    return Model.SaveProperties();
                }
            }
            return false;
        }

        #endregion Method: Max visible trail rows

        #region Method: Max wait Before shut down

        /// <summary>
        /// Reads maxWaitBeforeShutDown, with a default of 5000, which the title states in
        /// milliseconds. This is the text form of MaxWaitBeforeShutDownAppDefault.
        /// </summary>
        public static string? MaxWaitBeforeShutDownApp()
        {
            String XmlElement = "maxWaitBeforeShutDown";
            String DefaultValue = "5000";

            if (Model.LoadProperties() is not null)
            {
                if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is not null)
                {
                    if (Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != "")
                    {
                        return Model.LoadProperties()!.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText;
                    }
                }
                else
                {
                    // Adds 5000 when the element is missing.
                    SetMaxWaitBeforeShutDownApp(DefaultValue);
                    MaxWaitBeforeShutDownApp();
                }
            }
            return null;
        }

        /// <summary>
        /// Writer for maxWaitBeforeShutDown. Like every setter here, it appends the element on
        /// first use and needs Scripty/settings to be present.
        /// </summary>
        public static bool SetMaxWaitBeforeShutDownApp(string Number)
        {
            String XmlElement = "maxWaitBeforeShutDown";

            if (Model.LoadProperties() is not null)
            {
                XmlDocument PropertiesDocument = Model.LoadProperties()!;

                // Check does key exist, else create it
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement)) is null)
                {
                    XmlElement PathElement = PropertiesDocument.CreateElement(XmlElement);
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings"))!.AppendChild(PathElement);
                }

                // Assign and save: is value not the same as in memory?
                if (PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText != Number)
                {
                    PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!.InnerText = Number;
                    ((XmlElement)PropertiesDocument.SelectSingleNode(Model.BuildXPath("Scripty", "settings", XmlElement))!).SetAttribute("changed", Model.SetXmlDateTime());
                    // Reports the save result after the text and the changed stamp are set.
                    return Model.SaveProperties();
                }
            }
            // Returns false with nothing written when the document is missing or the text is
            // unchanged.
            return false;
        }

        #endregion Method: Max wait Before shut down

        #endregion Logic

        #endregion Methods
    }
}
