/*
 * Reads and edits shortcut entries kept as shortcut nodes under Scripty/shortcuts in the XML
 * document returned by Model.LoadProperties, each with triggerUuid, uuid, status and rank
 * children. The query methods All, ByUuid and Exists find nodes through Model.BuildXPath paths and
 * match the status text exactly against "active", "inactive" or "deleted". Add builds a new node
 * with a fresh GUID, the status active and a rank from NewRank, while Delete only switches an
 * active node's status to deleted and keeps the node. Both edit the loaded document and then call
 * Model.SaveProperties without handing it the document, so a change is stored only if the two
 * calls share the same instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using NLog;

namespace Scripty.Service
{
    /// <summary>
    /// A collection of class definitions for step shortcuts
    /// </summary>
    class Shortcuts
    {
        /// <summary>
        /// Logger
        /// </summary>
        private static readonly Logger logger = LogManager.GetCurrentClassLogger().WithProperty("ScriptyLogFile", Path.Combine(Model.DefaultAppDirectories(Model.AppDirectories.Log), Model.GetDefaultLogFileName()));
        /// <summary>
        /// Search field
        /// </summary>
        public string TriggerUuid;
        /// <summary>
        /// Search field
        /// </summary>
        public string Uuid;
        /// <summary>
        /// Search field
        /// </summary>
        public string Status;
        /// <summary>
        /// Search field
        /// </summary>
        public string Rank;

        /// <summary>
        /// Fetch all shortcuts
        /// </summary>
        /// <param name="ShortcutStatus">Filter for status</param>
        /// <returns>List of shortcuts</returns>
        public static List<Shortcuts> All(Model.StatusSelection ShortcutStatus = Model.StatusSelection.Active, Model.SortingType Sorting = Model.SortingType.Default, Exchange Msg = null)
        {
            // Stays empty, and is returned empty, when the properties document is null or no
            // shortcut passes the status filter.
            var AllShortcuts = new List<Shortcuts>();
            if (Model.LoadProperties(Msg) != null)
            {
                // Selects the status elements rather than the shortcut elements, so a shortcut is
                // reached through its status child and one without a status element is left out of
                // every filter, All included.
                foreach (XmlNode ShortcutNode in Model.LoadProperties(Msg).SelectNodes(Model.BuildXPath("Scripty", "shortcuts", "shortcut", "status")))
                {
                    // The filter compares InnerText with ordinal, case-sensitive equality, so a
                    // status such as "Active" matches none of the three named cases and appears
                    // only under All.
                    switch (ShortcutStatus)
                    {
                        case Model.StatusSelection.Active:
                            if (ShortcutNode.InnerText == "active")
                            {
                                // Each field comes from the first child of that name in the parent
                                // shortcut node; a missing child yields null instead of an
                                // exception, so a partial entry still loads.
                                AllShortcuts.Add(new Shortcuts()
                                {
                                    TriggerUuid = ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("triggerUuid")) != null ? ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("triggerUuid")).InnerText : null
                                    , Uuid = ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("uuid")) != null ? ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("uuid")).InnerText : null
                                    , Status = ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("status")) != null ? ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("status")).InnerText : null
                                    , Rank = ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("rank")) != null ? ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("rank")).InnerText : null
                                });
                            }
                            break;
                        case Model.StatusSelection.Inactive:
                            if (ShortcutNode.InnerText == "inactive")
                            {
                                AllShortcuts.Add(new Shortcuts()
                                {
                                    TriggerUuid = ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("triggerUuid")) != null ? ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("triggerUuid")).InnerText : null
                                    , Uuid = ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("uuid")) != null ? ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("uuid")).InnerText : null
                                    , Status = ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("status")) != null ? ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("status")).InnerText : null
                                    , Rank = ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("rank")) != null ? ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("rank")).InnerText : null
                                });
                            }
                            break;
                        case Model.StatusSelection.Deleted:
                            if (ShortcutNode.InnerText == "deleted")
                            {
                                AllShortcuts.Add(new Shortcuts()
                                {
                                    TriggerUuid = ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("triggerUuid")) != null ? ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("triggerUuid")).InnerText : null
                                    , Uuid = ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("uuid")) != null ? ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("uuid")).InnerText : null
                                    , Status = ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("status")) != null ? ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("status")).InnerText : null
                                    , Rank = ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("rank")) != null ? ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("rank")).InnerText : null
                                });
                            }
                            break;
                        // All takes every shortcut that has a status element, whatever its text,
                        // deleted ones included.
                        case Model.StatusSelection.All:
                            AllShortcuts.Add(new Shortcuts()
                            {
                                TriggerUuid = ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("triggerUuid")) != null ? ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("triggerUuid")).InnerText : null
                                , Uuid = ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("uuid")) != null ? ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("uuid")).InnerText : null
                                , Status = ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("status")) != null ? ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("status")).InnerText : null
                                , Rank = ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("rank")) != null ? ShortcutNode.ParentNode.SelectSingleNode(Model.BuildXPath("rank")).InnerText : null
                            });
                            break;
                    }
                }
            }
            /// Sort the list ascending
            if (AllShortcuts.Count > 1 && Sorting == Model.SortingType.Ranking)
            {
                /// Compare the rank numbers
                AllShortcuts.Sort(delegate (Shortcuts x, Shortcuts y)
                {
                    // Sorting happens only for SortingType.Ranking with two or more entries; any
                    // other sorting keeps document order. A missing or non-integer rank parses as
                    // 0, so ranks "2", "x" and "1" come out as "x", "1", "2".
                    int.TryParse(x.Rank, out int RankX);
                    int.TryParse(y.Rank, out int RankY);
                    // Ascending order; List.Sort is not stable, so shortcuts with equal ranks may
                    // come out in any relative order.
                    return RankX.CompareTo(RankY);
                });
            }
            /// Return the list
            return AllShortcuts;
        }

        /// <summary>
        /// Fetch a shortcut with known uuid
        /// </summary>
        /// <param name="ShortcutUuid">The uuid of the shortcut</param>
        /// <param name="ShortcutStatus">Filter produces null if the status is not matching in filter and uuid is OR</param>
        /// <returns>A shortcut with a selected status or a new object</returns>
        public static Shortcuts ByUuid(string ShortcutUuid, Model.StatusSelection ShortcutStatus = Model.StatusSelection.Active, Exchange Msg = null)
        {
            var DefinedShortcut = new Shortcuts();
            // When no properties document is loaded, the method falls through to the empty object
            // returned at the end.
            if (Model.LoadProperties(Msg) != null)
            {
                // Walks the uuid elements in document order and compares them with exact,
                // case-sensitive string equality.
                foreach (XmlNode UuidNode in Model.LoadProperties(Msg).SelectNodes(Model.BuildXPath("Scripty", "shortcuts", "shortcut", "uuid")))
                {
                    if (ShortcutUuid == UuidNode.InnerText)
                    {
                        // Built from the matching node's parent in the same way as in All, with
                        // null for any missing child.
                        DefinedShortcut = new Shortcuts()
                        {
                            TriggerUuid = UuidNode.ParentNode.SelectSingleNode(Model.BuildXPath("triggerUuid")) != null ? UuidNode.ParentNode.SelectSingleNode(Model.BuildXPath("triggerUuid")).InnerText : null
                                    , Uuid = UuidNode.ParentNode.SelectSingleNode(Model.BuildXPath("uuid")) != null ? UuidNode.ParentNode.SelectSingleNode(Model.BuildXPath("uuid")).InnerText : null
                                    , Status = UuidNode.ParentNode.SelectSingleNode(Model.BuildXPath("status")) != null ? UuidNode.ParentNode.SelectSingleNode(Model.BuildXPath("status")).InnerText : null
                                    , Rank = UuidNode.ParentNode.SelectSingleNode(Model.BuildXPath("rank")) != null ? UuidNode.ParentNode.SelectSingleNode(Model.BuildXPath("rank")).InnerText : null

                        };
                        // Only the first node carrying this uuid is tested: when its status fails
                        // the filter, the break after this switch leaves the loop, so a later node
                        // with the same uuid and a matching status is never looked at.
                        switch (ShortcutStatus)
                        {
                            // All returns the match without looking at its status, even when the
                            // status element is missing and Status is null.
                            case Model.StatusSelection.All:     /// Get all status
                                return DefinedShortcut;
                            case Model.StatusSelection.Active:  /// Get active status
                                // A null Status, from a missing status element, fails every named
                                // filter.
                                if (DefinedShortcut.Status == "active")
                                {
                                    return DefinedShortcut;
                                }
                                break;
                            case Model.StatusSelection.Inactive:/// Get inactive status
                                if (DefinedShortcut.Status == "inactive")
                                {
                                    return DefinedShortcut;
                                }
                                break;
                            case Model.StatusSelection.Deleted:/// Get deleted status
                                if (DefinedShortcut.Status == "deleted")
                                {
                                    return DefinedShortcut;
                                }
                                break;
                        }
                        /// The uuid was found but the status is not matching
                        break;
                    }
                }
            }
            // A missing document, an unknown uuid and a status mismatch all end here with an
            // object whose four fields are null, so a null Uuid is what tells these cases from a
            // hit.
            return new Shortcuts();
        }

        /// <summary>
        /// Add a new shortcut
        /// </summary>
        /// <param name="TriggerUuid">The uuid of a registered entry in triggers</param>
        /// <returns>A string uuid of the new shortcut or null</returns>
        public static string Add(string TriggerUuid, Exchange Msg = null)
        {
            /// Generate an uuid for ShortcutUuid
            Guid BuildGuid = Guid.NewGuid();
            // Guid.ToString() gives the hyphenated 36-character lowercase form, which is the text
            // ByUuid, Exists and Delete later compare against.
            string ShortcutUuid = BuildGuid.ToString();

            /// Add a new node for a shortcut
            if (Model.LoadProperties(Msg) != null)
            {
                /*Load properties*/
                XmlDocument Properties = Model.LoadProperties(Msg);

                /*Create new shortcut elements*/
                XmlElement XmlShortcutNew = Properties.CreateElement("shortcut");
                // Every element gets its own changed attribute from a separate
                // Model.SetXmlDateTime call, so the stamps on one shortcut can differ if the clock
                // moves between calls.
                XmlShortcutNew.SetAttribute("changed", Model.SetXmlDateTime());
                XmlElement XmlTriggerUuidNew = Properties.CreateElement("triggerUuid");
                XmlTriggerUuidNew.SetAttribute("changed", Model.SetXmlDateTime());
                XmlElement XmlShortcutUuidNew = Properties.CreateElement("uuid");
                XmlShortcutUuidNew.SetAttribute("changed", Model.SetXmlDateTime());
                XmlElement XmlShortcutStatusNew = Properties.CreateElement("status");
                XmlShortcutStatusNew.SetAttribute("changed", Model.SetXmlDateTime());
                XmlElement XmlShortcutRankNew = Properties.CreateElement("rank");
                XmlShortcutRankNew.SetAttribute("changed", Model.SetXmlDateTime());

                /*Set node values*/
                XmlTriggerUuidNew.InnerText = TriggerUuid;
                XmlShortcutUuidNew.InnerText = ShortcutUuid;
                // A new shortcut always starts active, so it shows up under the default filter of
                // All, ByUuid and Exists.
                XmlShortcutStatusNew.InnerText = "active";
                // NewRank runs before this node is appended, so it counts only existing active and
                // inactive shortcuts: with three active and one inactive the new rank is 5.
                XmlShortcutRankNew.InnerText = NewRank(Msg).ToString();

                /*Create node structure*/
                XmlShortcutNew.AppendChild(XmlTriggerUuidNew);
                // Readers in this class look children up by name, so this child order only shapes
                // the stored XML.
                XmlShortcutNew.AppendChild(XmlShortcutUuidNew);
                XmlShortcutNew.AppendChild(XmlShortcutStatusNew);
                XmlShortcutNew.AppendChild(XmlShortcutRankNew);

                /*Verify that shortcuts node exists*/
                if (Properties.SelectSingleNode(Model.BuildXPath("Scripty", "shortcuts")) == null)
                {
                    // A document without a shortcuts container gets one before the first shortcut
                    // is added; if the root Scripty element is also missing, SelectSingleNode
                    // returns null and AppendChild throws NullReferenceException.
                    var XmlShortcutsNew = Properties.CreateElement("shortcuts");
                    Properties.SelectSingleNode("Scripty").AppendChild(XmlShortcutsNew);
                }
                ((XmlElement)Properties.SelectSingleNode(Model.BuildXPath("Scripty", "shortcuts"))).SetAttribute("changed", Model.SetXmlDateTime());

                /*Append new shortcut structure*/
                Properties.SelectSingleNode(Model.BuildXPath("Scripty", "shortcuts")).AppendChild(XmlShortcutNew);

                /*Save the properties*/
                if (Model.SaveProperties(Msg))
                {
                    // The new uuid is returned only after a successful save; a failed save or a
                    // null document gives null.
                    return ShortcutUuid;
                }
            }
            return null;
        }

        /// <summary>
        /// Delete a shortcut
        /// </summary>
        /// <param name="ShortcutUuid">The uuid of a shortcut</param>
        /// <returns></returns>
        public static bool Delete(string ShortcutUuid)
        {
            // Unlike the other methods, Delete takes no message and always works on the document
            // loaded with null.
            if (Model.LoadProperties(null) != null)
            {
                foreach (XmlNode UuidNode in Model.LoadProperties(null).SelectNodes(Model.BuildXPath("Scripty", "shortcuts", "shortcut", "uuid")))
                {
                    // Only an active shortcut can be deleted; an inactive or already deleted one
                    // leaves the loop running and ends in false. A matching node without a status
                    // child throws NullReferenceException on InnerText.
                    if (ShortcutUuid == UuidNode.InnerText && UuidNode.ParentNode.SelectSingleNode(Model.BuildXPath("status")).InnerText == "active")
                    {
                        // A soft delete: the node stays in the document with status deleted, so
                        // All and Exists with the Deleted filter still find it.
                        UuidNode.ParentNode.SelectSingleNode(Model.BuildXPath("status")).InnerText = "deleted";
                        ((XmlElement)UuidNode.ParentNode.SelectSingleNode(Model.BuildXPath("status"))).SetAttribute("changed", Model.SetXmlDateTime());
                        // Stops at the first active match and returns whatever SaveProperties
                        // reports, so a failed save returns false after the node's status text has
                        // already changed.
                        return Model.SaveProperties(null);
                    }
                }
            }
            // False when no document is loaded or no active shortcut has this uuid.
            return false;
        }

        /// <summary>
        /// Verify that a shortcutuuid exists and is in the same status as the filter
        /// </summary>
        /// <param name="ShortcutUuid">The uuid of a shortcut</param>
        /// <param name="ShortcutStatus">Filter for status on the shortcut</param>
        /// <returns></returns>
        public static bool Exists(string ShortcutUuid, Model.StatusSelection ShortcutStatus = Model.StatusSelection.Active, Exchange Msg = null)
        {
            if (Model.LoadProperties(Msg) != null)
            {
                foreach (XmlNode UuidNode in Model.LoadProperties(Msg).SelectNodes(Model.BuildXPath("Scripty", "shortcuts", "shortcut", "uuid")))
                {
                    // Unlike ByUuid, a status mismatch only breaks the switch and the loop goes
                    // on, so a later node with the same uuid and the right status still returns
                    // true.
                    if (UuidNode.InnerText == ShortcutUuid)
                    {
                        switch (ShortcutStatus)
                        {
                            case Model.StatusSelection.Active:
                                // A shortcut without a status element makes SelectSingleNode
                                // return null, and reading InnerText then throws
                                // NullReferenceException for the three named filters.
                                if (UuidNode.ParentNode.SelectSingleNode(Model.BuildXPath("status")).InnerText == "active")
                                {
                                    return true;
                                }
                                break;
                            case Model.StatusSelection.Inactive:
                                if (UuidNode.ParentNode.SelectSingleNode(Model.BuildXPath("status")).InnerText == "inactive")
                                {
                                    return true;
                                }
                                break;
                            case Model.StatusSelection.Deleted:
                                if (UuidNode.ParentNode.SelectSingleNode(Model.BuildXPath("status")).InnerText == "deleted")
                                {
                                    return true;
                                }
                                break;
                            case Model.StatusSelection.All:
                                // All needs only the uuid match and never reads the status
                                // element.
                                return true;
                        }
                    }
                }
            }
            // False for a null document, an unknown uuid or a status that fits no node with that
            // uuid.
            return false;
        }

        /// <summary>
        /// Build a new rank number
        /// </summary>
        /// <returns>Integer of a new rank</returns>
        public static int NewRank(Exchange Msg = null)
        {
            // The rank is one past the number of active plus inactive shortcuts; two of each give
            // 5, and deleted shortcuts are not counted. Msg is not passed on, so both All calls
            // load properties with a null message.
            return 
                1 +
                All(Model.StatusSelection.Active).Count +
                All(Model.StatusSelection.Inactive).Count;
        }
    }
}
