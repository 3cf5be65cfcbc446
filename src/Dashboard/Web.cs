/*
 * Builds, as strings, the host page and the JavaScript and HTML that drive a dashboard made of
 * full-window panels stacked inside the #output element. Scripts create each panel once, bring one
 * to the front by z-index, and append rendered rows and headers while trimming the oldest to a
 * fixed limit. Empty panels get a centred logo placeholder, and a separate overlay lists
 * run-history cards. Values from the task, key, stream and trail stores are read when a string is
 * built and baked into it, so each script reflects the state at that moment. Generated HTML uses
 * single-quoted attributes because it travels inside double-quoted JavaScript literals, and the
 * private helpers at the end encode and escape text for that path.
 */
using NLog;
using Scripty.Service;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using static Scripty.Service.Runner;
using static Scripty.Service.Settings;
using static Scripty.Service.Model;
using static Scripty.Service.Model.Accounts.Tasks;

namespace Scripty.Dashboard
{
    /// <summary>
    /// Static builders only: each public method returns a string for the caller to load or run in
    /// the page that DOM returns, and none of them touches the page itself.
    /// </summary>
    class Web
    {
        /// <summary>
        /// Pixel tolerance in AddContent: a panel whose scrollTop is within 25px of the bottom
        /// still counts as scrolled to the bottom, so new rows keep it pinned there. It also sets
        /// the height of the spacer div that the full header puts above its column headings.
        /// </summary>
        public const int ScrollHeightBuffer = 25;

        /// <summary>
        /// Column widths in pixels shared by every generated table, so index, timestamp and label
        /// columns line up across stream rows, headers and parameter sections.
        /// </summary>
        public static int AppConsoleRowIndexWidth = 40;
        public static int AppConsoleRowTimestampWidth = 100;
        /// <summary>
        /// Derived once during type initialisation from the timestamp width: 100 - 20 = 80.
        /// Reassigning AppConsoleRowTimestampWidth later does not update this field.
        /// </summary>
        public static int AppConsoleRowTitleWidth = AppConsoleRowTimestampWidth - 20;
        /// <summary>
        /// Width of the label cells in the header, equal to the index column plus the timestamp
        /// column (40 + 100 = 140), so header values start where stream messages start. Static
        /// fields initialise in textual order, so this line must stay below the two fields it sums.
        /// </summary>
        public static int AppConsoleRowPrefixWidth = AppConsoleRowIndexWidth + AppConsoleRowTimestampWidth;

        /// <summary>
        /// Class logger carrying a ScriptyLogFile event property set to the default log file name
        /// inside the default log directory; NLog layouts and targets can reference that property.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger().WithProperty("ScriptyLogFile", Path.Combine((string)DefaultAppDirectories(AppDirectories.Log), GetDefaultLogFileName()));

        /// <summary>
        /// Loads NLog configuration from log.config in the default config directory; optional: true
        /// lets a missing file pass without an exception. Static field initialisers, including the
        /// logger above, run before this body.
        /// </summary>
        static Web()
        {
            LogManager.Setup().LoadConfigurationFromFile(Path.Combine((string)DefaultAppDirectories(AppDirectories.Config), "log.config"), optional: true);
        }

        /// <summary>
        /// Returns the host page. Its only content is the empty #output div, which every panel and
        /// overlay created by AddTask, AddHome and AddTrails is appended to, so this page must be
        /// loaded before any other script from this class runs.
        /// </summary>
        public static string DOM()
        {
            return @"<!doctype html>" +
                        "<style>   " +
                        "body {" +
                        "::-webkit-scrollbar {" +
                        "display: none; " +
                        "}" +
                        "}" +
                    "</style>" +
                    "<html>   " +
                        "<head>       " +
                            "<title >Scripty output</title>  " +
                        "</head>   " +
                        "<body>       " +
                            "<div id=\"output\"></div>   " +
                        "</body>" +
                    "</html>";
        }

        /// <summary>
        /// Brings the home panel to the front. Initial is interpolated as bool.ToString(), 'True'
        /// or 'False', and compared inside the script, so with Initial false the script does
        /// nothing. The home div gets z-index 999 and every other TaskOutput div gets its position
        /// in the collection, which keeps home on top while fewer than 999 panels exist.
        /// </summary>
        public static string ShowHome(bool Initial = false)
        {
            return $@"if ('{Initial}' == 'True'){{
                        var collection = document.getElementsByClassName('TaskOutput');
                        for (var i = 0; i < collection.length; i++) 
                        {{
                            if (collection[i].id == 'OutputIsReady')
                            {{
                                collection[i].style.zIndex= '999';
                            }}
                            else
                            {{
                                collection[i].style.zIndex = i;
                            }}
                        }}
                     }}";
        }

        /// <summary>
        /// Same z-index scheme as ShowHome, without the Initial guard: the panel whose id equals
        /// TaskUuid gets 999 and the others get their collection index, so earlier-created panels
        /// sit lower. A TaskUuid that matches no panel leaves every panel at its index, which puts
        /// the last-created one on top.
        /// </summary>
        public static string ShowTask(string TaskUuid)
        {
            return $@"var collection = document.getElementsByClassName('TaskOutput');
                    for (var i = 0; i < collection.length; i++) 
                    {{
                        if (collection[i].id == '{ TaskUuid }')
                        {{
                            collection[i].style.zIndex= '999';
                        }}
                        else
                        {{
                            collection[i].style.zIndex = i;
                        }}
                    }}";
        }

        /// <summary>
        /// Appends the info variant of the header (Info true, so no thread section and no column
        /// headings) to the task panel through innerHTML. It then sets scrollTop to scrollHeight
        /// minus the height of the last streamLink element, which is this header, aiming to put its
        /// top edge at the top of the view. Unlike AddContent, this does no trimming and ignores
        /// the current scroll position.
        /// </summary>
        public static string ShowInfo(string TaskUuid, string[] WebText)
        {
            return $"var visibleOutputDiv = document.getElementById('{TaskUuid}'); visibleOutputDiv.innerHTML += \"{AddContentHeader(TaskUuid, WebText, true)}\"; var streamLinks = document.getElementById('{TaskUuid}').getElementsByClassName('streamLink');var sLength = streamLinks.length;if(sLength > 0){{   visibleOutputDiv.scrollTop = visibleOutputDiv.scrollHeight - streamLinks[(sLength - 1)].offsetHeight;}}";
        }

        /// <summary>
        /// Builds one streamLink row in the same three-column layout as AddContentChild, with a
        /// fixed index of 0, WebText[0] in the timestamp column and WebText[1] as the message.
        /// Placeholders in the message are replaced: &lt;app&gt; with SCRIPTY and &lt;links&gt;
        /// with the current MaxActiveStreamLinks() value. The row goes through AddContent with
        /// IsInitial false, so it scrolls into view only if the panel was already at the bottom,
        /// and it counts toward the trim limit like any other row.
        /// </summary>
        public static string AutoCleanInfo(string TaskUuid, string[] WebText)
        {
            return AddContent(@"<div class='streamLink'>" +
                                   $@"<table style='width:100%; border:none; font-family: Segoe UI; font-size: 14px; border-collapse: collapse;'>" +
                                       "<tr>" +
                                           $"<td style= 'border:none; text-align: right; width: {AppConsoleRowIndexWidth}px; color:{Style.outputTextThirdColor}' >0" +
                                           "</td>" +
                                           $"<td style= 'border:none; text-align: right; width: {AppConsoleRowTimestampWidth}px; padding-right: 15px; color:{Style.outputTextSecondColor}' >" +
                                             $"{WebText[0]}" +
                                           "</td>" +
                                           $"<td style= 'border:none; text-align: left; color:{Style.outputSystemNotificationColor}'>" +
                                             $"{WebText[1].Replace("<app>", "Scripty".ToUpper()).Replace("<links>", MaxActiveStreamLinks().ToString())}" +
                                           "</td>" +
                                       "</tr>" +
                                   "</table>" +
                               "</div>"
                , TaskUuid, false);
        }

        /// <summary>
        /// Empties the matching task panel and draws the placeholder. The frame is half the window
        /// height plus 180px (120 for half the 240px logo, 60 for the label); the logo sits 60px
        /// above the frame bottom and the label fills the 60px beneath it. That puts the logo's
        /// centre at half the window height: for an 800px window the frame is 580px and the logo
        /// spans 280 to 520px from the top, centre 400. Only WebText[0] is used, as the label text.
        /// </summary>
        public static string Clear(string TaskUuid, string[] WebText)
        {
            // The logo markup and WebText[0] are placed inside single-quoted JavaScript literals,
            // so neither may contain an unescaped single quote or a raw line break. The frame and
            // logo ids built here are the same ones AddContent removes and AddTask checks for.
            return $@"var collection = document.getElementsByClassName('TaskOutput');for (var i = 0; i < collection.length; i++){{   if (collection[i].id == '{TaskUuid}')   {{       var frameSize = ((window.innerHeight / 2) + 120 + 60); " +
                                    $"       collection[i].innerHTML = '';       var coolScriptyFrame = document.createElement('div'); " +
                                    $"       coolScriptyFrame.id = 'OutputcoolScriptyFrame_{TaskUuid}';       coolScriptyFrame.style.position = 'relative';" +
                                    $"       coolScriptyFrame.style.width = '100%';       coolScriptyFrame.style.height = frameSize + 'px';" +
                                    $"       document.getElementById('{TaskUuid}').appendChild(coolScriptyFrame); " +
                                    $"       var coolScripty = document.createElement('div'); " +
                                    $"       coolScripty.id = 'OutputcoolScripty_{TaskUuid}';       coolScripty.style.position = 'absolute';" +
                                    $"       coolScripty.style.bottom = '60px';       coolScripty.style.left = '50%';" +
                                    $"       coolScripty.style.marginLeft = '-120px';       coolScripty.style.width = '240px';" +
                                    $"       coolScripty.style.height = '240px';" +
                                    $"       document.getElementById('OutputcoolScriptyFrame_{TaskUuid}').appendChild(coolScripty); " +
                                    $"  \t\tcoolScripty.innerHTML = '{ScriptyLogo(240, 240, Style.mainHighlightColor, Style.logoColorLight, Style.logoColorDark)}'; " +
                                    $"       var label = document.createElement('div'); " +
                                    $"       label.id = 'OutputLabel_{TaskUuid}';       label.style.position = 'absolute';" +
                                    $"       label.style.left = '50%';       label.style.fontFamily = 'Segoe UI';" +
                                    $"       label.style.fontSize = '14px';       label.style.color = '{Style.outputTextColor}';" +
                                    $"       label.style.marginLeft = '-130px';       label.style.overflow = 'hidden';" +
                                    $"       label.style.width = '260px';       label.style.height = '60px';" +
                                    $"       label.style.bottom = '0px';       label.style.textAlign = 'center';" +
                                    $"       document.getElementById('OutputcoolScriptyFrame_{TaskUuid}').appendChild(label);" +
                                    $"       document.getElementById('OutputLabel_{TaskUuid}').innerHTML = '{WebText[0]}';   }}}}";
        }

        /// <summary>
        /// Builds a script that appends Content to a panel and keeps the panel bounded. The
        /// at-bottom test runs before the append, so it reflects what the user was viewing:
        /// scrollTop + 25 &gt;= scrollHeight - offsetHeight. After appending, the oldest streamLink
        /// elements, rows and headers alike, are removed until at most MaxVisibleStreamLinks()
        /// remain. For example, with a limit of 500 and 502 elements after the append, two are
        /// removed. Any removal also deletes the placeholder frame. The view jumps to the bottom
        /// when IsInitial is true or the user was already there.
        /// </summary>
        public static string AddContent(string Content, string SingleVisibleTask, bool IsInitial)
        {
            // Content sits inside a double-quoted JavaScript literal (the doubled quotes of the
            // verbatim string), so it must use single-quoted attributes and hold no raw double
            // quote, unescaped backslash or line break. The trim limit is read once here in C# and
            // baked into the script as a number.
            return $@"var visibleOutputDiv = document.getElementById('{SingleVisibleTask}');var scrolledToBottom = false;if(visibleOutputDiv.scrollTop + {ScrollHeightBuffer} >= (visibleOutputDiv.scrollHeight - visibleOutputDiv.offsetHeight)){{  scrolledToBottom = true;}} visibleOutputDiv.appendChild(document.createRange().createContextualFragment(""{Content}"")); var streamLinks = document.getElementById('{SingleVisibleTask}').getElementsByClassName('streamLink');var sLength = streamLinks.length;var isTailing = false;while ({MaxVisibleStreamLinks()} < sLength){{    streamLinks[0].remove();   sLength--;   isTailing = true;}}if(isTailing == true){{    if(document.getElementById('OutputcoolScriptyFrame_{SingleVisibleTask}'))   {{       document.getElementById('OutputcoolScriptyFrame_{SingleVisibleTask}').remove();   }}}}  if('{IsInitial}' == 'True' || scrolledToBottom == true){{   visibleOutputDiv.scrollTop = visibleOutputDiv.scrollHeight;}}";
        }

        /// <summary>
        /// Renders the stream entry NewStreamLinks[Index] as one streamLink row: a one-based line
        /// number, a time and a message. The number is the task stream's start position plus the
        /// console position for the task plus Index, plus one; with 100, 20 and Index 0 it shows
        /// 121. Service.Stream.Print is called three times on the same entry: element 2 is the
        /// time, element 1 appears in parentheses, and element 3 is the message. ContentColor
        /// colours only the message cell.
        /// </summary>
        public static string AddContentChild(List<string> NewStreamLinks, string SingleVisibleTask, int Index, string ContentColor)
        {
            // DateTime.ParseExact throws FormatException when element 2 does not match
            // yyyyMMddHHmmssfff. Only HH:mm:ss.fff is kept, so rows show no date. The message
            // passes through HtmlContentCleaner before it is embedded.
            return "<div class='streamLink'>" +
                       "   <table style='width:100%; border:none; font-family: Segoe UI; font-size: 14px; border-collapse: collapse;'>" +
                            "       <tr>" +
                                "           <td style= 'border:none; text-align: right; width: " + AppConsoleRowIndexWidth + "px; color:" + Style.outputTextThirdColor + "' >" + (Service.Stream.GetStartPosition(SingleVisibleTask) + GetConsoleTaskStreamLinkPosition(SingleVisibleTask) + Index + 1) +
                                "           </td>" +
                                "           <td style= 'border:none; text-align: right; width: " + AppConsoleRowTimestampWidth + "px; padding-right: 15px; color:" + Style.outputTextSecondColor + "' >" +
                                DateTime.ParseExact(Service.Stream.Print((string)NewStreamLinks[Index])[2], "yyyyMMddHHmmssfff", System.Globalization.CultureInfo.InvariantCulture).ToString("HH:mm:ss.fff") +
                                "           </td>" +
                                "           <td style= 'border:none; text-align: left; color:" + ContentColor + ";'>(" + Service.Stream.Print((string)NewStreamLinks[Index])[1] + ") " + HtmlContentCleaner(Service.Stream.Print((string)NewStreamLinks[Index])[3]) +
                                "           </td>" +
                            "       </tr>" +
                        "   </table>" +
                    "</div>";
        }

        /// <summary>
        /// Builds the task header as one streamLink div: a divider, task details, account details,
        /// optional parameter sections and, when Info is false, thread details plus the column
        /// headings for the rows that follow. WebText supplies text by fixed index: 1 and 14 are
        /// the task and account headings, 2 to 13 and 15 to 17 their labels, 18 to 20 the parameter
        /// headings, 21 to 27 the thread section and column headings, and 0 the last-run fallback.
        /// With Info false the array must hold at least 28 entries.
        /// </summary>
        public static string AddContentHeader(string SingleVisibleTask, string[] WebText, bool Info = false)
        {
            string LastRunString;
            // LastRun is turned into text and parsed as yyyyMMddHHmmssfff. TryParseExact means a
            // value that does not parse shows WebText[0] instead of throwing.
            if (DateTime.TryParseExact(Model.Accounts.Tasks.LastRun(SingleVisibleTask).ToString(), "yyyyMMddHHmmssfff", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime LastRun))
            {
                // Full date and time with milliseconds, unlike the time-only stamps on stream
                // rows.
                LastRunString = LastRun.ToString("dd.MM.yyyy HH:mm:ss.fff");
            }
            else
            {
                LastRunString = WebText[0];
            }

            // Task title, path, account title and id key are HTML-encoded; the UUIDs, type, index,
            // thread id, run count and user name are inserted as they are. The description and
            // path also get their backslashes doubled for the JavaScript literal they end up in.
            // The start time appears only if TaskStartedDateTime lies within the last 24 hours.
            // Otherwise a placeholder in the disabled colour is shown, as it is for an empty
            // description or a null instance UUID.
            string AddContentNew = "<div class='streamLink'>" +
                                       "   <div style='position: relative; width: 100%; height:2px; margin-top: 25px; margin-bottom: 15px;'>" +
                                           "       <div style='position: absolute; left: 15px; right: 15px; top: 0; height:2px; Background-color:" + Style.mainSecondColor + "'> </div>" +
                                       "   </div>" +
                                        "   <table style='width:100%; border:none; font-family: Segoe UI; font-size: 14px; border-collapse: collapse;'>" +
                                            "       <tr>" +
                                                "           <td style= 'border:none; text-align: right; width: " + AppConsoleRowTitleWidth + "px; padding-right: 15px;' ></td>" +
                                                "           <td style= 'border:none; text-align: left; font-size: 22px; padding-top: 15px; color:" + Style.mainHighlightColor + "' >" + WebText[1] + "</td>" +
                                            "       </tr>" +
                                        "   </table> " +
                                        "   <table style='width:100%; border:none; font-family: Segoe UI; font-size: 14px; border-collapse: collapse;'>" +
                                            "       <tr>" +
                                                "           <td style= 'border:none; text-align: right; width: " + AppConsoleRowPrefixWidth + "px; padding-right: 15px; color:" + Style.outputTextSecondColor + "' >" + WebText[2] + "</td>" +
                                                "           <td style= 'border:none; text-align: left; padding-right: 15px; color:" + Style.outputTextColor + ";'>" + HttpUtility.HtmlEncode(GetCollectionItem(SingleVisibleTask).TaskTitle) + "</td>" +
                                            "       </tr>" +
                                            "       <tr>" +
                                                "           <td style= 'border:none; text-align: right; width: " + AppConsoleRowPrefixWidth + "px; padding-right: 15px; color:" + Style.outputTextSecondColor + "' >" + WebText[3] + "</td>" +
                                                "           <td style= 'border:none; text-align: left; padding-right: 15px; color:" + Style.outputTextColor + ";'>" + HtmlContentLocaloLink(Accounts.Tasks.ByUuid(SingleVisibleTask, StatusSelection.Active).Description != "" ? HttpUtility.HtmlEncode(Accounts.Tasks.ByUuid(SingleVisibleTask, StatusSelection.Active).Description) : "<span style='color:" + Style.mainTextDisabledColor + ";' >Has not yet been added...</span>") + "</td>" +
                                            "       </tr>" +
                                            "       <tr>" +
                                                "           <td style= 'border:none; text-align: right; width: " + AppConsoleRowPrefixWidth + "px; padding-right: 15px; color:" + Style.outputTextSecondColor + "' >" + WebText[4] + "</td>" +
                                                "           <td style= 'border:none; text-align: left; padding-right: 15px; color:" + Style.outputTextColor + ";'>" + (GetCollectionItem(SingleVisibleTask).TaskStartedDateTime >= DateTime.Now.AddDays(-1) ? GetCollectionItem(SingleVisibleTask).TaskStartedDateTime.ToString("dd.MM.yyyy HH:mm:ss.fff") : "<span style='color:" + Style.mainTextDisabledColor + ";' >Has not yet been started...</span>") + "</td>" +
                                            "       </tr>" +
                                            "       <tr>" +
                                                "           <td style= 'border:none; text-align: right; width: " + AppConsoleRowPrefixWidth + "px; padding-right: 15px; color:" + Style.outputTextSecondColor + "' >" + WebText[5] + "</td>" +
                                                "           <td style= 'border:none; text-align: left; padding-right: 15px; color:" + Style.outputTextColor + ";'>" + Model.Accounts.Tasks.IndexByUuid(SingleVisibleTask).ToString() + "</td>" +
                                            "       </tr>" +
                                            "       <tr>" +
                                                "           <td style= 'border:none; text-align: right; width: " + AppConsoleRowPrefixWidth + "px; padding-right: 15px; color:" + Style.outputTextSecondColor + "' >" + WebText[6] + "</td>" +
                                                "           <td style= 'border:none; text-align: left; padding-right: 15px; color:" + Style.outputTextColor + ";'>" + GetCollectionItem(SingleVisibleTask).TaskType.ToString() + "</td>" +
                                            "       </tr>" +
                                            "       <tr>" +
                                                "           <td style= 'border:none; text-align: right; width: " + AppConsoleRowPrefixWidth + "px; padding-right: 15px; color:" + Style.outputTextSecondColor + "' >" + WebText[7] + "</td>" +
                                                "           <td style= 'border:none; text-align: left; padding-right: 15px; color:" + Style.outputTextColor + ";'>" + HtmlContentLocaloLink(HttpUtility.HtmlEncode(GetCollectionItem(SingleVisibleTask).TaskPath)) + "</td>" +
                                            "       </tr>" +
                                            "       <tr>" +
                                                "           <td style= 'border:none; text-align: right; width: " + AppConsoleRowPrefixWidth + "px; padding-right: 15px; color:" + Style.outputTextSecondColor + "' >" + WebText[8] + "</td>" +
                                                "           <td style= 'border:none; text-align: left; padding-right: 15px; color:" + Style.outputTextColor + ";'>" + (GetCollectionItem(SingleVisibleTask).TaskInstanceUuid != null ? GetCollectionItem(SingleVisibleTask).TaskInstanceUuid : "<span style='color:" + Style.mainTextDisabledColor + ";' >Has not yet been assigned...</span>") + "</td>" +
                                            "       </tr>" +
                                            "       <tr>" +
                                                "           <td style= 'border:none; text-align: right; width: " + AppConsoleRowPrefixWidth + "px; padding-right: 15px; color:" + Style.outputTextSecondColor + "' >" + WebText[9] + "</td>" +
                                                "           <td style= 'border:none; text-align: left; padding-right: 15px; color:" + Style.outputTextColor + ";'>" + GetCollectionItem(SingleVisibleTask).TaskUuid + "</td>" +
                                            "       </tr>" +
                                            "       <tr>" +
                                                "           <td style= 'border:none; text-align: right; width: " + AppConsoleRowPrefixWidth + "px; padding-right: 15px; color:" + Style.outputTextSecondColor + "' >" + WebText[10] + "</td>" +
                                                "           <td style= 'border:none; text-align: left; padding-right: 15px; color:" + Style.outputTextColor + ";'>" + GetCollectionItem(SingleVisibleTask).ThreadTaskId + "</td>" +
                                            "       </tr>" +
                                            "       <tr>" +
                                                "           <td style= 'border:none; text-align: right; width: " + AppConsoleRowPrefixWidth + "px; padding-right: 15px; color:" + Style.outputTextSecondColor + "' >" + WebText[11] + "</td>" +
                                                "           <td style= 'border:none; text-align: left; padding-right: 15px; color:" + Style.outputTextColor + ";'>" + Environment.UserName + "</td>" +
                                            "       </tr>" +
                                            "       <tr>" +
                                                "           <td style= 'border:none; text-align: right; width: " + AppConsoleRowPrefixWidth + "px; padding-right: 15px; color:" + Style.outputTextSecondColor + "' >" + WebText[12] + "</td>" +
                                                "           <td style= 'border:none; text-align: left; padding-right: 15px; color:" + Style.outputTextColor + ";'>" + Model.Accounts.Tasks.RunCount(SingleVisibleTask).ToString() + "</td>" +
                                            "       </tr>" +
                                            "       <tr>" +
                                                "           <td style= 'border:none; text-align: right; width: " + AppConsoleRowPrefixWidth + "px; padding-right: 15px; color:" + Style.outputTextSecondColor + "' >" + WebText[13] + "</td>" +
                                                "           <td style= 'border:none; text-align: left; padding-right: 15px; color:" + Style.outputTextColor + ";'>" + LastRunString + "</td>" +
                                            "       </tr>" +
                                        "   </table>" +
                                        "   <table style = 'width:100%; border:none; font-family: Segoe UI; font-size: 14px; border-collapse: collapse;' > " +
                                            "       <tr>" +
                                                "           <td style= 'border:none; text-align: right; width: " + AppConsoleRowTitleWidth + "px; padding-right: 15px;' ></td>" +
                                                "           <td style= 'border:none; text-align: left; font-size: 22px; padding-top: 15px; color:" + Style.mainHighlightColor + "' >" + WebText[14] + "</td>" +
                                            "       </tr>" +
                                        "   </table> " +
                                        "   <table style='width:100%; border:none; font-family: Segoe UI; font-size: 14px; border-collapse: collapse;'>" +
                                            "       <tr>" +
                                                "           <td style= 'border:none; text-align: right; width: " + AppConsoleRowPrefixWidth + "px; padding-right: 15px; color:" + Style.outputTextSecondColor + "' >" + WebText[15] + "</td>" +
                                                "           <td style= 'border:none; text-align: left; padding-right: 15px; color:" + Style.outputTextColor + ";'>" + HttpUtility.HtmlEncode(GetCollectionItem(SingleVisibleTask).AccountTitle) + "</td>" +
                                            "       </tr>" +
                                            "       <tr>" +
                                                "           <td style= 'border:none; text-align: right; width: " + AppConsoleRowPrefixWidth + "px; padding-right: 15px; color:" + Style.outputTextSecondColor + "' >" + WebText[16] + "</td>" +
                                                "           <td style= 'border:none; text-align: left; padding-right: 15px; color:" + Style.outputTextColor + ";'>" + GetCollectionItem(SingleVisibleTask).AccountUuid + "</td>" +
                                            "       </tr>" +
                                            "       <tr>" +
                                                "           <td style= 'border:none; text-align: right; width: " + AppConsoleRowPrefixWidth + "px; padding-right: 15px; color:" + Style.outputTextSecondColor + "' >" + WebText[17] + "</td>" +
                                                "           <td style= 'border:none; text-align: left; padding-right: 15px; color:" + Style.outputTextColor + ";'>" + HttpUtility.HtmlEncode(GetCollectionItem(SingleVisibleTask).AccountIdKey) + "</td>" +
                                            "       </tr>" +
                                        "   </table>";

            // Active parameters of the task are sorted by type into three row lists: variables,
            // keys and followed items. A parameter of any other type adds no row, and with no
            // parameters none of the sections appears.
            List<Model.Accounts.Tasks.Parameters> TaskParameters = Model.Accounts.Tasks.Children(SingleVisibleTask, StatusSelection.Active, SortingType.Default);
            if (TaskParameters.Count > 0)
            {
                string AddContentParametersVariables = "";
                string AddContentParametersFollowers = "";
                string AddContentParametersKeys = "";
                foreach (Model.Accounts.Tasks.Parameters Parameter in TaskParameters)
                {
                    // Variable rows show the key and the value looked up by the parameter UUID,
                    // both HTML-encoded with backslashes doubled.
                    if (Parameter.Type == Model.Accounts.Tasks.Parameters.GetType(Model.Accounts.Tasks.Parameters.Types.Variable))
                        AddContentParametersVariables = AddContentParametersVariables +
                                        @"   <tr>" +
                                               $"       <td style= 'border:none; text-align: right; width: {Web.AppConsoleRowPrefixWidth}px; padding-right: 15px; color:{Style.outputTextSecondColor}' >" +
                                                           $"{HtmlContentLocaloLink(HttpUtility.HtmlEncode(Parameter.Key))}" +
                                               $"</td>" +
                                               $"       <td style= 'border:none; text-align: left; padding-right: 15px; color:{Style.outputTextColor};'>" +
                                                           $"{HtmlContentLocaloLink(HttpUtility.HtmlEncode(Model.Accounts.Tasks.Parameters.Value(Parameter.Uuid)))}" +
                                               $"</td>" +
                                               $"   </tr>";

                    // Key rows show the key's name, looked up among active keys, next to the key
                    // itself, coloured by state. The checks run in order and the later one wins:
                    // inactive gives the disabled colour, while deleted, or absent from every
                    // status, gives the error colour.
                    if (Parameter.Type == Model.Accounts.Tasks.Parameters.GetType(Model.Accounts.Tasks.Parameters.Types.Key))
                    {
                        string KeyColor = Style.outputTextColor;

                        if (Service.Keys.Exists(Parameter.Key, StatusSelection.Inactive))
                            KeyColor = Style.mainTextDisabledColor;

                        if (Service.Keys.Exists(Parameter.Key, StatusSelection.Deleted) || !Service.Keys.Exists(Parameter.Key, StatusSelection.All))
                            KeyColor = Style.outputErrorColor;

                        AddContentParametersKeys = AddContentParametersKeys +
                                               $@"   <tr>" +
                                               $"       <td style= 'border:none; text-align: right; width: {Web.AppConsoleRowPrefixWidth}px; padding-right: 15px; color:{Style.outputTextSecondColor}' >" +
                                                           $"{HttpUtility.HtmlEncode(Service.Keys.GetKeyName(Parameter.Key, StatusSelection.Active))}" + 
                                               $"</td>" +
                                               $"       <td style= 'border:none; text-align: left; padding-right: 15px; color:{KeyColor};'>" +
                                                           $"{HttpUtility.HtmlEncode(Parameter.Key)}" +
                                               $"</td>" +
                                               $"   </tr>";
                    }
                    // A followed key has two forms when split on '/': 'account/task' names a task
                    // within an account, and a single part names an account. The state colour
                    // follows the same order as key rows, inactive first, then deleted or missing.
                    if (Parameter.Type == Model.Accounts.Tasks.Parameters.GetType(Model.Accounts.Tasks.Parameters.Types.Followed))
                    {
                        string FollowedPath = "";
                        // Split always yields at least one element, so a key without '/' has
                        // length 1. A key with two or more slashes gives three or more parts,
                        // matches neither branch, and leaves the path empty and the colour at its
                        // default.
                        string[] FollowedKeys = Parameter.Key.Split("/");
                        string FollowedColor = Style.outputTextColor;

                        // Task form: existence is checked against the task UUID in the second
                        // part, through the unqualified Exists brought in by the static imports.
                        if (FollowedKeys.Length == 2)
                        {
                            if(Exists(FollowedKeys[1], StatusSelection.Inactive))
                                FollowedColor = Style.mainTextDisabledColor;

                            if (Exists(FollowedKeys[1], StatusSelection.Deleted) || !Exists(FollowedKeys[1], StatusSelection.All))
                                FollowedColor = Style.outputErrorColor;

                            // FollowedId becomes the one-based position of the task among the
                            // account's active tasks, in the account's configured child sorting:
                            // for tasks A, B, C, following B gives 2. If the task is not found,
                            // the loop ends at the number of tasks. The account must be found
                            // among active accounts, because its ChildSorting is read through a
                            // null-forgiving access.
                            int FollowedId = 0;
                            List<Accounts.Tasks> FollowedList = Model.Accounts.Children(FollowedKeys[0], StatusSelection.Active, Model.GetChildSortingFromString(Model.Accounts.ByUuid(FollowedKeys[0], StatusSelection.Active)!.ChildSorting));
                            for (int i = 0; i<FollowedList.Count; i++)
                            {
                                FollowedId++;

                                if (FollowedList[i].Uuid == FollowedKeys[1])
                                    break;
                            }
                            // The path text from CreatePath is only backslash-escaped here, not
                            // HTML-encoded.
                            FollowedPath = CreatePath(FollowedKeys[0], FollowedKeys[1], StatusSelection.Active, FollowedId, false, true);
                        }
                        // Account form: existence checks use the account store, and the path is
                        // built without a task or position.
                        if (FollowedKeys.Length == 1)
                        {
                            if (Model.Accounts.Exists(FollowedKeys[0], StatusSelection.Inactive))
                                FollowedColor = Style.mainTextDisabledColor;

                            if (Model.Accounts.Exists(FollowedKeys[0], StatusSelection.Deleted) || !Model.Accounts.Exists(FollowedKeys[0], StatusSelection.All))
                                FollowedColor = Style.outputErrorColor;

                            FollowedPath = CreatePath(FollowedKeys[0], null, StatusSelection.Active, null, false, true);
                        }

                        // The row label reuses the task heading (WebText[1]) for task follows and
                        // the account heading (WebText[14]) for account follows. Below the path,
                        // the raw key is shown HTML-encoded.
                        AddContentParametersFollowers = AddContentParametersFollowers +
                                               $@"   <tr>" +
                                                   $"       <td style= 'border:none; text-align: right; width: { Web.AppConsoleRowPrefixWidth }px; padding-right: 15px; color:{ Style.outputTextSecondColor }' >" +
                                                               $"{(Parameter.Key.Contains('/') ? WebText[1] : WebText[14])}" +
                                                   $"</td>" +
                                                   $"       <td style= 'border:none; text-align: left; padding-right: 15px; color:{FollowedColor};'>" +
                                                               $"{HtmlContentLocaloLink(FollowedPath)}<br>{HttpUtility.HtmlEncode(Parameter.Key)}" +
                                                   $"</td>" +
                                                   $"   </tr>";
                    }
                }

                // Sections are appended in the fixed order variables, keys, followers, each with
                // its own heading (WebText[18], [19], [20]), and only when it gathered at least
                // one row.
                if (AddContentParametersVariables != "")
                {
                    AddContentNew = AddContentNew +
                               $@"   <table style='width:100%; border:none; font-family: Segoe UI; font-size: 14px; border-collapse: collapse;'>" +
                               $"       <tr>" +
                               $"           <td style= 'border:none; text-align: right; width: {AppConsoleRowTitleWidth}px; padding-right: 15px;' ></td>" +
                               $"           <td style= 'border:none; text-align: left; font-size: 22px; padding-top: 15px; color:{Style.mainHighlightColor}' >{WebText[18]}</td>" +
                               $"       </tr>" +
                               $"   </table> " +
                               $"   <table style='width:100%; border:none; font-family: Segoe UI; font-size: 14px; border-collapse: collapse;'>" +
                               $"{AddContentParametersVariables}";
                }

                if (AddContentParametersKeys != "")
                {
                    AddContentNew = AddContentNew +
                                   $@"   <table style='width:100%; border:none; font-family: Segoe UI; font-size: 14px; border-collapse: collapse;'>" +
                                   $"       <tr>" +
                                   $"           <td style= 'border:none; text-align: right; width: {AppConsoleRowTitleWidth}px; padding-right: 15px;' ></td>" +
                                   $"           <td style= 'border:none; text-align: left; font-size: 22px; padding-top: 15px; color:{Style.mainHighlightColor}' >{WebText[19]}</td>" +
                                   $"       </tr>" +
                                   $"   </table> " +
                                   $"   <table style='width:100%; border:none; font-family: Segoe UI; font-size: 14px; border-collapse: collapse;'>" +
                                   $"{AddContentParametersKeys}";
                }

                if (AddContentParametersFollowers != "")
                {
                    AddContentNew = AddContentNew +
                                   $@"   <table style='width:100%; border:none; font-family: Segoe UI; font-size: 14px; border-collapse: collapse;'>" +
                                   $"       <tr>" +
                                   $"           <td style= 'border:none; text-align: right; width: {AppConsoleRowTitleWidth}px; padding-right: 15px;' ></td>" +
                                   $"           <td style= 'border:none; text-align: left; font-size: 22px; padding-top: 15px; color:{Style.mainHighlightColor}' >{WebText[20]}</td>" +
                                   $"       </tr>" +
                                   $"   </table> " +
                                   $"   <table style='width:100%; border:none; font-family: Segoe UI; font-size: 14px; border-collapse: collapse;'>" +
                                   $"{AddContentParametersFollowers}";
                }

                AddContentNew += $"   </table>";
            }

            // The full header adds thread name, id and culture, a spacer of ScrollHeightBuffer px,
            // and a heading row labelling the index, time and message columns that AddContentChild
            // fills, then closes the streamLink div. ShowInfo passes true and gets none of this.
            if(!Info)
            {
                AddContentNew = AddContentNew +
                                        $@"   <table style='width:100%; border:none; font-family: Segoe UI; font-size: 14px; border-collapse: collapse;'>" +
                                        $"       <tr>" +
                                        $"           <td style= 'border:none; text-align: right; width: {AppConsoleRowTitleWidth}px; padding-right: 15px;' ></td>" +
                                        $"           <td style= 'border:none; text-align: left; font-size: 22px; padding-top: 15px; color:{Style.mainHighlightColor}' >{WebText[21]}</td>" +
                                        $"       </tr>" +
                                        $"   </table> " +
                                        $"   <table style='width:100%; border:none; font-family: Segoe UI; font-size: 14px; border-collapse: collapse;'>" +
                                        $"       <tr>" +
                                               $"           <td style= 'border:none; text-align: right; width: {Web.AppConsoleRowPrefixWidth}px; padding-right: 15px; color:{Style.outputTextSecondColor}' >{WebText[22]}" +
                                               $"</td>" +
                                               $"           <td style= 'border:none; text-align: left; padding-right: 15px; color:{Style.outputTextColor};'>{GetCollectionItem(SingleVisibleTask).ThreadName}" +
                                               $"</td>" +
                                        $"       </tr>" +
                                        $"       <tr>" +
                                               $"           <td style= 'border:none; text-align: right; width: {Web.AppConsoleRowPrefixWidth}px; padding-right: 15px; color:{Style.outputTextSecondColor}' >{WebText[23]}" +
                                               $"</td>" +
                                               $"           <td style= 'border:none; text-align: left; padding-right: 15px; color:{Style.outputTextColor};'>{GetCollectionItem(SingleVisibleTask).ThreadId}" +
                                               $"</td>" +
                                        $"       </tr>" +
                                        $"       <tr>" +
                                               $"           <td style= 'border:none; text-align: right; width: {Web.AppConsoleRowPrefixWidth}px; padding-right: 15px; color:{Style.outputTextSecondColor}' >{WebText[24]}" +
                                               $"</td>" +
                                               $"           <td style= 'border:none; text-align: left; padding-right: 15px; color:{Style.outputTextColor};'>{GetCollectionItem(SingleVisibleTask).ThreadCulture}" +
                                               $"</td>" +
                                        $"       </tr>" +
                                        $"   </table>" +
                                        $"   <div style='position: relative; width: 100%; height:{Web.ScrollHeightBuffer}px;'></div>" +
                                        $"   <table style='width:100%; border:none; font-family: Segoe UI; font-size: 14px; border-collapse: collapse;'>" +
                                        $"       <tr>" +
                                               $"           <td style= 'border:none; text-align: right; width: {Web.AppConsoleRowIndexWidth}px; color:{Style.outputTextThirdColor}' >{WebText[25]}" +
                                               $"</td>" +
                                               $"           <td style= 'border:none; text-align: right; width: {Web.AppConsoleRowTimestampWidth}px; padding-right: 15px; color:{Style.outputTextSecondColor}' >{WebText[26]}" +
                                               $"</td>" +
                                           $"       <td style= 'border:none; text-align: left; color:{Style.outputTextColor};'>{WebText[27]}" +
                                           $"</td>" +
                                        $"       </tr>" +
                                        $"   </table>" +
                                        $"   <div style='position: relative; width: 100%; height:5px;'></div></div>";
            }

            return AddContentNew;
        }
       
        /// <summary>
        /// Builds a script that ensures a panel exists for the task and, if the panel is empty,
        /// shows the placeholder. The panel div is created only once, as a fixed, full-window,
        /// vertically scrolling TaskOutput element inside #output whose id is the task UUID. Two
        /// placeholder branches follow. Each is skipped when the placeholder logo already exists,
        /// so at most one is drawn and the first that applies wins.
        /// </summary>
        public static string AddTask(string TaskUuid, string[] WebText)
        {
            // Both placeholder conditions are computed in C# and baked in as literals. LastRun is
            // interpolated as text, so a task whose last run renders empty gets WebText[0], and a
            // null value also interpolates as empty. A task whose console stream position is 0
            // gets WebText[1]. The geometry matches Clear: a frame of half the window plus 180px,
            // a 240px logo 60px above its bottom, and a 260px label below. AddContent deletes the
            // frame as soon as it trims rows.
            return $@"if (!document.getElementById('{TaskUuid}')){{   " +
                        $"var div = document.createElement('div');   " +
                        $"div.id = '{TaskUuid}';   " +
                        $"div.className = 'TaskOutput';   " +
                        $"div.style.position = 'fixed';   " +
                        $"div.style.backgroundColor = '{Style.mainConsoleColor}';   " +
                        $"div.style.top = '0';   " +
                        $"div.style.left = '0';   " +
                        $"div.style.right = '0';   " +
                        $"div.style.bottom = '0';   " +
                        $"div.style.width = '100%';   " +
                        $"div.style.height = '100%';   " +
                        $"div.style.overflowY= 'scroll';   " +
                        $"document.getElementById('output').appendChild(div);}}" +
                    $"if('{Model.Accounts.Tasks.LastRun(TaskUuid)}' == '' && !document.getElementById('OutputcoolScripty_{TaskUuid}')){{   " +
                        $"var frameSize = ((window.innerHeight / 2) + 120 + 60); " +
                        "    var coolScriptyFrame = document.createElement('div'); " +
                        $"    coolScriptyFrame.id = 'OutputcoolScriptyFrame_{TaskUuid}';   coolScriptyFrame.style.position = 'relative';" +
                        $"   coolScriptyFrame.style.width = '100%';   coolScriptyFrame.style.height = frameSize + 'px';" +
                        $"   document.getElementById('{TaskUuid}').appendChild(coolScriptyFrame); " +
                        "    var coolScripty = document.createElement('div'); " +
                        $"    coolScripty.id = 'OutputcoolScripty_{TaskUuid}';   coolScripty.style.position = 'absolute';" +
                        $"   coolScripty.style.bottom = '60px';   coolScripty.style.left = '50%';" +
                        $"   coolScripty.style.marginLeft = '-120px';   coolScripty.style.width = '240px';" +
                        $"   coolScripty.style.height = '240px';" +
                        $"   document.getElementById('OutputcoolScriptyFrame_{TaskUuid}').appendChild(coolScripty);" +
                        $"   coolScripty.innerHTML = '{ScriptyLogo(240, 240, Style.mainHighlightColor, Style.logoColorLight, Style.logoColorDark)}'; " +
                        $"   var label = document.createElement('div'); " +
                        $"   label.id = 'OutputLabel_{TaskUuid}';" +
                        $"   label.style.position = 'absolute';" +
                        $"   label.style.left = '50%';   label.style.fontFamily = 'Segoe UI';" +
                        $"   label.style.fontSize = '14px';   label.style.color = '{Style.outputTextColor}';" +
                        $"   label.style.marginLeft = '-130px';   label.style.overflow = 'hidden';" +
                        $"   label.style.width = '260px';   label.style.height = '60px';" +
                        $"   label.style.bottom = '0px';   label.style.textAlign = 'center';" +
                        $"   document.getElementById('OutputcoolScriptyFrame_{TaskUuid}').appendChild(label);" +
                        $"   document.getElementById('OutputLabel_{TaskUuid}').innerHTML = '{WebText[0]}';}}" +
                    $"if('{Runner.GetConsoleTaskStreamLinkPosition(TaskUuid)}' == '0' && !document.getElementById('OutputcoolScripty_{TaskUuid}')){{   " +
                        $"var frameSize = ((window.innerHeight / 2) + 120 + 60); " +
                        $"    var coolScriptyFrame = document.createElement('div'); " +
                        $"    coolScriptyFrame.id = 'OutputcoolScriptyFrame_{TaskUuid}';   coolScriptyFrame.style.position = 'relative';" +
                        $"   coolScriptyFrame.style.width = '100%';   coolScriptyFrame.style.height = frameSize + 'px';" +
                        $"   document.getElementById('{TaskUuid}').appendChild(coolScriptyFrame); " +
                        "    var coolScripty = document.createElement('div'); " +
                        $"    coolScripty.id = 'OutputcoolScripty_{TaskUuid}';   coolScripty.style.position = 'absolute';" +
                        $"   coolScripty.style.bottom = '60px';   coolScripty.style.left = '50%';" +
                        $"   coolScripty.style.marginLeft = '-120px';   coolScripty.style.width = '240px';" +
                        $"   coolScripty.style.height = '240px';" +
                        $"   document.getElementById('OutputcoolScriptyFrame_{TaskUuid}').appendChild(coolScripty);" +
                        $"   coolScripty.innerHTML = '{ScriptyLogo(240, 240, Style.mainHighlightColor, Style.logoColorLight, Style.logoColorDark)}'; " +
                        $"   var label = document.createElement('div'); " +
                        $"   label.id = 'OutputLabel_{TaskUuid}';" +
                        $"   label.style.position = 'absolute';" +
                        $"   label.style.left = '50%';   label.style.fontFamily = 'Segoe UI';" +
                        $"   label.style.fontSize = '14px';   label.style.color = '{Style.outputTextColor}';" +
                        $"   label.style.marginLeft = '-130px';   label.style.overflow = 'hidden';" +
                        $"   label.style.width = '260px';   label.style.height = '60px';" +
                        $"   label.style.bottom = '0px';   label.style.textAlign = 'center';" +
                        $"   document.getElementById('OutputcoolScriptyFrame_{TaskUuid}').appendChild(label);" +
                        $"   document.getElementById('OutputLabel_{TaskUuid}').innerHTML = '{WebText[1]}';}}";
        }
        
        /// <summary>
        /// Creates the home panel 'OutputIsReady' once, with the same full-window TaskOutput
        /// styling as task panels, so ShowHome can order it among them. The logo is centred by top
        /// and left 50% with -120px margins (half of 240px). The 260px label starts 120px below the
        /// centre, right under the logo's lower edge, and shows WebText[0] and WebText[1] on two
        /// lines. Calling this again changes nothing, including the label text.
        /// </summary>
        public static string AddHome(string[] WebText)
        {
            return $@"if (!document.getElementById('OutputIsReady')){{   " +
                              $"var div = document.createElement('div');   " +
                              $"div.id = 'OutputIsReady';   " +
                              $"div.className = 'TaskOutput';   " +
                              $"div.style.position = 'fixed';   " +
                              $"div.style.backgroundColor = '{Style.mainConsoleColor}';   " +
                              $"div.style.top = '0';   " +
                              $"div.style.left = '0';   " +
                              $"div.style.right = '0';   " +
                              $"div.style.bottom = '0';   " +
                              $"div.style.width = '100%';   " +
                              $"div.style.height = '100%';   " +
                              $"div.style.overflowY= 'scroll';   " +
                              $"document.getElementById('output').appendChild(div);   " +
 
                              $"var coolScripty = document.createElement('div');   " +
                              $"coolScripty.id = 'OutputcoolScripty';   " +
                              $"coolScripty.style.position = 'absolute';   " +
                              $"coolScripty.style.top = '50%';   " +
                              $"coolScripty.style.left = '50%';   " +
                              $"coolScripty.style.marginLeft = '-120px';   " +
                              $"coolScripty.style.marginTop = '-120px';   " +
                              $"coolScripty.style.overflow = 'hidden';   " +
                              $"coolScripty.style.width = '240px';   " +
                              $"coolScripty.style.height = '240px';   " +
                              $"document.getElementById('OutputIsReady').appendChild(coolScripty);" +
                              $"coolScripty.innerHTML = '{ScriptyLogo(240, 240, Style.mainHighlightColor, Style.logoColorLight, Style.logoColorDark)}'; " +
 
                              $"var label = document.createElement('div'); " +
                              $"label.id = 'OutputLabel';" +
                              $"label.style.position = 'absolute';" +
                              $"label.style.top = '50%';" +
                              $"label.style.left = '50%';" +
                              $"label.style.backgroundColor = '';" +
                              $"label.style.fontFamily = 'Segoe UI';" +
                              $"label.style.fontSize = '14px';" +
                              $"label.style.color = '{Style.outputTextColor}';" +
                              $"label.style.marginLeft = '-130px';" +
                              $"label.style.marginTop = '120px';" +
                              $"label.style.overflow = 'hidden';" +
                              $"label.style.width = '260px';" +
                              $"label.style.height = '60px';" +
                              $"label.style.textAlign = 'center';" +
                              $"document.getElementById('OutputIsReady').appendChild(label);" +
                              $"document.getElementById('OutputLabel').innerHTML = '{WebText[0]}<br>{WebText[1]}';}}";
        }

        /// <summary>
        /// Builds a script that fills a run-history overlay from one of the trail queries.
        /// FilterType is compared with DashboardTrailSelectionFilter values; any value not listed
        /// falls to the default case and loads the last trails. Two hidden overlays, NoResultFound
        /// and ResultFound, are created once each. Neither has the TaskOutput class, so ShowTask
        /// and ShowHome do not reorder them. The script then shows one of the two.
        /// </summary>
        public static string AddTrails(int FilterType, string[] WebText)
        {
            // Every branch of the switch overwrites this initial list.
            List<Service.Trail> Trails = new();
            switch (FilterType)
            {
                default:
                    Trails = Service.Trail.GetLastTrails();
                    break;
                case (int)DashboardTrailSelectionFilter.Today:
                    Trails = Service.Trail.GetTrailsToday();
                    break;
                case (int)DashboardTrailSelectionFilter.TodayWithErrors:
                    Trails = Service.Trail.GetTrailsTodayWithErrors();
                    break;
                case (int)DashboardTrailSelectionFilter.Last30Days:
                    Trails = Service.Trail.GetTrailsLast30Days();
                    break;
                case (int)DashboardTrailSelectionFilter.Last30DaysWithErrors:
                    Trails = Service.Trail.GetTrailsLast30DaysWithErrors();
                    break;
            }

            // The no-result overlay is created whenever it is missing, even when trails exist. It
            // repeats the home layout: a centred logo and a two-line label from WebText[0] and
            // WebText[1].
            string AddContentNew = $@"if (!document.getElementById('NoResultFound')){{   " +
                                        $"var div = document.createElement('div');   " +
                                        $"div.id = 'NoResultFound';   " +
                                        $"div.style.position = 'fixed';   " +
                                        $"div.style.backgroundColor = '{Style.mainSecondColor}';   " +
                                        $"div.style.top = '0';   " +
                                        $"div.style.left = '0';   " +
                                        $"div.style.right = '0';   " +
                                        $"div.style.bottom = '0';   " +
                                        $"div.style.width = '100%';   " +
                                        $"div.style.height = '100%';   " +
                                        $"div.style.display = 'none';   " +
                                        $"div.style.overflowY= 'scroll';   " +
                                        $"document.getElementById('output').appendChild(div);   " +
 
                                        $"var coolScripty = document.createElement('div');   " +
                                        $"coolScripty.id = 'NoResultCoolScripty';   " +
                                        $"coolScripty.style.position = 'absolute';   " +
                                        $"coolScripty.style.top = '50%';   " +
                                        $"coolScripty.style.left = '50%';   " +
                                        $"coolScripty.style.marginLeft = '-120px';   " +
                                        $"coolScripty.style.marginTop = '-120px';   " +
                                        $"coolScripty.style.overflow = 'hidden';   " +
                                        $"coolScripty.style.width = '240px';   " +
                                        $"coolScripty.style.height = '240px';   " +
                                        $"document.getElementById('NoResultFound').appendChild(coolScripty);" +
                                        $"coolScripty.innerHTML = '{ScriptyLogo(240, 240, Style.mainHighlightColor, Style.logoColorLight, Style.logoColorDark)}'; " +
 
                                        $"var label = document.createElement('div'); " +
                                        $"label.id = 'NoResultFoundLabel';" +
                                        $"label.style.position = 'absolute';" +
                                        $"label.style.top = '50%';" +
                                        $"label.style.left = '50%';" +
                                        $"label.style.backgroundColor = '';" +
                                        $"label.style.fontFamily = 'Segoe UI';" +
                                        $"label.style.fontSize = '14px';" +
                                        $"label.style.color = '{Style.outputTextColor}';" +
                                        $"label.style.marginLeft = '-130px';" +
                                        $"label.style.marginTop = '120px';" +
                                        $"label.style.overflow = 'hidden';" +
                                        $"label.style.width = '260px';" +
                                        $"label.style.height = '60px';" +
                                        $"label.style.textAlign = 'center';" +
                                        $"document.getElementById('NoResultFound').appendChild(label);" +
                                        $"document.getElementById('NoResultFoundLabel').innerHTML = '{WebText[0]}<br>{WebText[1]}';}}";

            // With results: create ResultFound if missing, hide the no-result overlay, show the
            // results and clear the previous cards, so each call replaces the list rather than
            // adding to it.
            if (Trails.Count > 0)
            {
                AddContentNew += $@"if (!document.getElementById('ResultFound')){{   " +
                                     $"var div = document.createElement('div');   " +
                                     $"div.id = 'ResultFound';   " +
                                     $"div.style.position = 'fixed';   " +
                                     $"div.style.backgroundColor = '{Style.mainSecondColor}';   " +
                                     $"div.style.top = '0';   " +
                                     $"div.style.left = '0';   " +
                                     $"div.style.right = '0';   " +
                                     $"div.style.bottom = '0';   " +
                                     $"div.style.width = '100%';   " +
                                     $"div.style.height = '100%';   " +
                                     $"div.style.display = 'none';   " +
                                     $"div.style.overflowY= 'scroll';   " +
                                     $"document.getElementById('output').appendChild(div);}}document.getElementById('NoResultFound').style.display = 'none';document.getElementById('ResultFound').style.display = 'block';document.getElementById('ResultFound').innerHTML = '';";

                for (int i = 0; i < Trails.Count; i++)
                {
                    // Per-card styling: by default the stripe on the left spans the whole card
                    // (top 0, bottom 0). The first card gets rounded top corners and its stripe
                    // starts 30px down; the last card gets rounded bottom corners and its stripe
                    // ends 30px up. A single trail is both first and last and gets both.
                    string Border = "";
                    string Borderb = "";
                    string Borderp = "top:0;";
                    string Borderpb = "bottom: 0;";
                    // FinishState and RunningMode are read through null-forgiving access, so each
                    // trail is expected to carry both. The same colour marks the stripe and the
                    // finish text.
                    string FinishColor = FinishStateColor((FinishState)Trails[i].FinishState!);
                    // Start and End are stored in yyyyMMddHHmmssfff form. A missing value gives an
                    // empty string; a present one is parsed, and ParseExact throws if it does not
                    // match. Times show without the date, and the start date is shown separately.
                    // Steps, Errors and Duration fall back to "0".
                    string StartTime = Trails[i].Start.HasValue ? DateTime.ParseExact(Trails[i].Start.ToString(), "yyyyMMddHHmmssfff", System.Globalization.CultureInfo.InvariantCulture).ToString("HH:mm:ss.fff") : "";
                    string EndTime = Trails[i].End.HasValue ? DateTime.ParseExact(Trails[i].End.ToString(), "yyyyMMddHHmmssfff", System.Globalization.CultureInfo.InvariantCulture).ToString("HH:mm:ss.fff") : "";
                    string StartDate = Trails[i].Start.HasValue ? DateTime.ParseExact(Trails[i].Start.ToString(), "yyyyMMddHHmmssfff", System.Globalization.CultureInfo.InvariantCulture).ToString("dd.MM.yyyy") : "";
                    string Steps = Trails[i].Steps.HasValue ? Trails[i].Steps.ToString() : "0";
                    string Errors = Trails[i].Errors.HasValue ? Trails[i].Errors.ToString() : "0";
                    string Duration = Trails[i].Duration.HasValue ? Trails[i].Duration.ToString() : "0";

                    if (i == 0)
                    {
                        Border = "border-top-left-radius: 15px; border-top-right-radius: 15px;";
                        Borderp = "top:30px;";
                    }

                    if (i + 1 == Trails.Count)
                    {
                        Borderb = "border-bottom-right-radius: 15px; border-bottom-left-radius: 15px;";
                        Borderpb = "bottom: 30px;";
                    }

                    // Number is the one-based position of the trail's task among its account's
                    // active tasks in the configured order, counted as for followed tasks in
                    // AddContentHeader and passed to CreatePath; a task no longer listed yields
                    // the task count. The account must be active, since its ChildSorting is read
                    // through a null-forgiving access.
                    int Number = 0;
                    List<Accounts.Tasks> TaskList = Model.Accounts.Children(Trails[i].AccountUuid, StatusSelection.Active, Model.GetChildSortingFromString(Model.Accounts.ByUuid(Trails[i].AccountUuid!, StatusSelection.Active)!.ChildSorting));
                    for (int o = 0; o < TaskList.Count; o++)
                    {
                        Number++;

                        if (TaskList[o].Uuid == Trails[i].TaskUuid)
                            break;
                    }

                    // Card markup uses only single quotes because it is inserted inside a
                    // double-quoted JavaScript literal. The first line shows times, duration in
                    // ms, start date, running-mode text, the one-based card number and the finish
                    // text. The second line shows the task path; the third shows counters and
                    // identifiers. Run shows RunCount + 1, and Language reads Type from the active
                    // task, which must exist.
                    string AddContentTrailChild =  $"<div style='width:100%; font-family: Segoe UI; color: {Style.outputTextColor}; font-size: 14px; position: relative; margin-top: 5px;'>" +
                        $"   <div style='width:5px; left: 0; {Borderp} {Borderpb} position: absolute; background-color:{FinishColor};'></div>" +
                            $"       <div style='position: relative; padding-left: 10px; overflow: hidden;'>" +
                                $"           <div style='position: relative; padding-left: 10px; background-color:{Style.mainColor}; {Border} {Borderb}'>" +
                                    $"           <div style='position: relative; padding: 25px 35px 0 25px;'>" +
                                        $"               <div style=' position: relative; float: left; padding-right: 15px; color: { Style.mainHighlightColor };'>{StartTime} - {EndTime} " +
                                        $"</div> " +
                                        $"               <div style=' position: relative; float: left; padding-right: 15px; color: { Style.mainHighlightColor };'>{Duration} ms" +
                                        $"</div> " +
                                        $"               <div style=' position: relative; float: left; padding-right: 15px; color: { Style.mainHighlightColor };'>{StartDate}" +
                                        $"</div> " +
                                        $"               <div style=' position: relative; float: left; padding-right: 15px; color: { Style.mainHighlightColor };'>{TaskStateValue((TaskState)Trails[i].RunningMode!)}" +
                                        $"</div>" +
                                        $"               <div style=' position: relative; float: left; padding-right: 15px; color: { Style.mainHighlightColor };'>#{i + 1}" +
                                        $"</div> " +
                                        $"               <div style=' position: relative; float: right; color: {FinishColor};'>{FinishStateText((FinishState)Trails[i].FinishState!)}" +
                                        $"</div>" +
                                        $"               <div style=' position: relative; height: 0; clear: both;' ></div>" +
                                        $"            </div>" +
                                        $"           <div style='position: relative; padding: 0 35px 0 25px;'>" +
                                        $"               <div style=' position: relative; width: 100%; padding-right: 15px; font-size: 22px;'>" +
                                                $"{CreatePath(Trails[i].AccountUuid, Trails[i].TaskUuid, StatusSelection.Active, Number, false, true, true)}" +
                                        $"</div>" +
                                        $"           </div>" +
                                        $"               <div style='position: relative; padding: 0 35px 25px 25px; display: inline-block; color: {Style.mainTextDisabledColor};' >" +
                                        $"               <div style=' position: relative; float: left; padding-right: 15px;'>Console lines: {Steps}" + 
                                        $"</div>" +
                                        $"               <div style=' position: relative; float: left; padding-right: 15px;'>Errors in runtime: {Errors}" + 
                                        $"</div>" +
                                        $"               <div style=' position: relative; float: left; padding-right: 15px;'>Run: {Trails[i].RunCount! + 1}" + 
                                        $"</div>" +
                                        $"               <div style=' position: relative; float: left; padding-right: 15px;'>Language: {Model.Accounts.Tasks.ByUuid(Trails[i].TaskUuid!, StatusSelection.Active)!.Type} " +
                                        $"</div> " +
                                        $"               <div style=' position: relative; float: left; padding-right: 15px;'>Pid: {Trails[i].Pid}" +
                                        $"</div>" +
                                        $"               <div style=' position: relative; float: left; padding-right: 15px;'>Instance: {Trails[i].InstanceUuid}" +
                                        $"</div>" +
                                        $"               <div style=' position: relative; float: left; padding-right: 15px;'>Task: {Trails[i].TaskUuid}" + 
                                        $"</div>" +
                                        $"               <div style=' position: relative; float: left; padding-right: 15px;'>Account: {Trails[i].AccountUuid}" + 
                                        $"</div>" +
                                        $"           </div>" +
                                        $"       </div>" +
                                        $"   </div>" +
                                        $"</div>";

                    // Each card becomes its own append statement, so the script grows with the
                    // number of trails.
                    AddContentNew = AddContentNew + $"document.getElementById('ResultFound').appendChild(document.createRange().createContextualFragment(\"{AddContentTrailChild}\"));";
                }

                // After the last card, the list scrolls to the bottom, where the final trail of
                // the list sits.
                AddContentNew += $"document.getElementById('ResultFound').scrollTop = document.getElementById('ResultFound').scrollHeight; ";
            }
            else
            {
                // Empty result: show the no-result overlay and hide the results overlay.
                AddContentNew += $"   document.getElementById('NoResultFound').style.display = 'block';   document.getElementById('ResultFound').style.display = 'none';";
            }

            return AddContentNew;
        }

        /// <summary>
        /// Returns the logo SVG from AppLogoSVG at the given size in the light and dark colours,
        /// with the variant chosen by the current license type. Callers place the result inside a
        /// single-quoted JavaScript literal.
        /// </summary>
        private static string ScriptyLogo(int Width, int Height, string MainColor, string LightColor, string DarkColor)
        {
            return AppLogoSVG(Width, Height, LightColor, DarkColor, Service.License.currentLicenseType);
        }

        /// <summary>
        /// Encodes a bitmap as PNG into an in-memory stream and returns the bytes; ToArray copies
        /// the content before the using declaration disposes the stream at method exit.
        /// </summary>
        private static byte[] ExtractResource(Bitmap image)
        {
            using MemoryStream macrosImageStream = new();
            image.Save(macrosImageStream, ImageFormat.Png);
            
            if (macrosImageStream == null)
                return null!;
            
            return macrosImageStream.ToArray();
        }

        /// <summary>
        /// Wraps PNG bytes as a data URI of the form data:image/png;base64,..., which can serve
        /// directly as an img source without a separate request.
        /// </summary>
        private static string ImgFromPngResource(byte[] image)
        {
            return $@"data:image/png;base64,{Convert.ToBase64String(image!)}";
        }

        /// <summary>
        /// Prepares a stream message for row markup. HTML-encoding turns angle brackets, ampersands
        /// and quotes into entities. Removing Environment.NewLine keeps the text on one line, since
        /// a raw line break would end the JavaScript string literal it is placed in. Backslashes
        /// are doubled last. Only that exact newline sequence is removed; other line-break forms
        /// pass through.
        /// </summary>
        private static string HtmlContentCleaner(string? streamLink)
        {
            return HtmlContentLocaloLink(HttpUtility.HtmlEncode(streamLink!).Replace(Environment.NewLine, ""));
        }

        /// <summary>
        /// Doubles every backslash so that text survives one round of JavaScript string parsing:
        /// a\b in the data becomes a\\b in the script and a\b again in the page. Null returns null.
        /// Apply it once per value and after HTML-encoding, because a second pass would leave
        /// doubled backslashes on screen.
        /// </summary>
        private static string HtmlContentLocaloLink(string? streamLink)
        {
            if (streamLink == null) return null!;
            
            return streamLink!.Replace("\\", "\\\\");
        }
    }
}
