using System;
using System.Collections.Generic;
using System.Xml;

namespace Scripty.Service
{
    /// <summary>
    /// The key store: names and status in properties.xml under keys/key, passwords in data.keys.db
    /// </summary>
    class Keys
    {
        /// <summary>
        /// Search field
        /// </summary>
        public string Name;
        public string Uuid;
        public string Status;
        public string Rank;

        /// <summary>
        /// Build a key object from its key node; missing children become null
        /// </summary>
        private static Keys FromNode(XmlNode KeyNode)
        {
            return new Keys()
            {
                Name = KeyNode.SelectSingleNode(Model.propertiesNode_name)?.InnerText
                , Uuid = KeyNode.SelectSingleNode(Model.propertiesNode_uuid)?.InnerText
                , Status = KeyNode.SelectSingleNode(Model.propertiesNode_status)?.InnerText
                , Rank = KeyNode.SelectSingleNode(Model.propertiesNode_rank)?.InnerText
            };
        }

        /// <summary>
        /// True when the status text matches the filter; All matches any status
        /// </summary>
        private static bool Matches(string Status, Model.StatusSelection KeyStatus)
        {
            switch (KeyStatus)
            {
                case Model.StatusSelection.Active: return Status == Model.propertiesValue_active;
                case Model.StatusSelection.Inactive: return Status == Model.propertiesValue_inactive;
                case Model.StatusSelection.Deleted: return Status == Model.propertiesValue_deleted;
                default: return true;
            }
        }

        private static XmlNodeList KeyNodes(Exchange Msg = null)
        {
            return Model.LoadProperties(Msg)?.SelectNodes(Model.BuildXPath(Model.propertiesNode_root, Model.propertiesNode_keys, Model.propertiesNode_key));
        }

        /// <summary>
        /// Fetch all keys
        /// </summary>
        /// <param name="KeyStatus">Filter for status</param>
        /// <returns>List of keys, never null</returns>
        public static List<Keys> All(Model.StatusSelection KeyStatus = Model.StatusSelection.Active, Model.SortingType Sorting = Model.SortingType.Default, Exchange Msg = null)
        {
            var AllKeys = new List<Keys>();
            if (KeyNodes(Msg) != null)
            {
                foreach (XmlNode KeyNode in KeyNodes(Msg))
                {
                    Keys Key = FromNode(KeyNode);
                    if (Key.Status != null && Matches(Key.Status, KeyStatus))
                    {
                        AllKeys.Add(Key);
                    }
                }
            }
            /// Sort the list ascending
            if (AllKeys.Count > 1 && Sorting == Model.SortingType.Ranking)
            {
                AllKeys.Sort(delegate (Keys x, Keys y)
                {
                    int.TryParse(x.Rank, out int RankX);
                    int.TryParse(y.Rank, out int RankY);
                    return RankX.CompareTo(RankY);
                });
            }
            return AllKeys;
        }

        /// <summary>
        /// Fetch a key with known uuid
        /// </summary>
        /// <returns>The key in the selected status, or a new object with all fields null</returns>
        public static Keys ByUuid(string KeyUuid, Model.StatusSelection KeyStatus = Model.StatusSelection.Active, Exchange Msg = null)
        {
            if (KeyNodes(Msg) != null)
            {
                foreach (XmlNode KeyNode in KeyNodes(Msg))
                {
                    if (KeyNode.SelectSingleNode(Model.propertiesNode_uuid)?.InnerText == KeyUuid)
                    {
                        Keys Key = FromNode(KeyNode);
                        return Matches(Key.Status, KeyStatus) ? Key : new Keys();
                    }
                }
            }
            return new Keys();
        }

        /// <summary>
        /// Verify that a key uuid exists and is in the same status as the filter
        /// </summary>
        public static bool Exists(string KeyUuid, Model.StatusSelection KeyStatus = Model.StatusSelection.Active, Exchange Msg = null)
        {
            return KeyUuid != null && ByUuid(KeyUuid, KeyStatus, Msg).Uuid != null;
        }

        /// <summary>
        /// The name of a key in the selected status, or null
        /// </summary>
        public static string GetKeyName(string KeyUuid, Model.StatusSelection KeyStatus = Model.StatusSelection.Active)
        {
            return ByUuid(KeyUuid, KeyStatus).Name;
        }

        /// <summary>
        /// Add a new key
        /// </summary>
        /// <param name="Name">The name of the key</param>
        /// <returns>A string uuid of the new key or null</returns>
        public static string Add(string Name, Exchange Msg = null)
        {
            string KeyUuid = Guid.NewGuid().ToString();
            XmlDocument Properties = Model.LoadProperties(Msg);
            if (Properties != null)
            {
                XmlElement XmlKeyNew = Properties.CreateElement(Model.propertiesNode_key);
                XmlKeyNew.SetAttribute(Model.propertiesAttribute_changed, Model.SetXmlDateTime());
                /// The child order follows PropertiesNodes: name, uuid, status, rank
                string[,] Children = { { Model.propertiesNode_name, Name }, { Model.propertiesNode_uuid, KeyUuid }, { Model.propertiesNode_status, Model.propertiesValue_active }, { Model.propertiesNode_rank, NewRank(Msg).ToString() } };
                for (int i = 0; i < Children.GetLength(0); i++)
                {
                    XmlElement Child = Properties.CreateElement(Children[i, 0]);
                    Child.SetAttribute(Model.propertiesAttribute_changed, Model.SetXmlDateTime());
                    Child.InnerText = Children[i, 1];
                    XmlKeyNew.AppendChild(Child);
                }

                /*Verify that keys node exists*/
                if (Properties.SelectSingleNode(Model.BuildXPath(Model.propertiesNode_root, Model.propertiesNode_keys)) == null)
                {
                    Properties.SelectSingleNode(Model.propertiesNode_root).AppendChild(Properties.CreateElement(Model.propertiesNode_keys));
                }
                XmlElement KeysNode = (XmlElement)Properties.SelectSingleNode(Model.BuildXPath(Model.propertiesNode_root, Model.propertiesNode_keys));
                KeysNode.SetAttribute(Model.propertiesAttribute_changed, Model.SetXmlDateTime());
                KeysNode.AppendChild(XmlKeyNew);

                if (Model.SaveProperties(Msg))
                {
                    return KeyUuid;
                }
            }
            return null;
        }

        /// <summary>
        /// Build a new rank number
        /// </summary>
        public static int NewRank(Exchange Msg = null)
        {
            return 1 + All(Model.StatusSelection.Active).Count + All(Model.StatusSelection.Inactive).Count;
        }

        /// <summary>
        /// Set a child node of a key, stamp it as changed and save
        /// </summary>
        private static bool SetNode(string KeyUuid, string Node, string Value, string RequiredStatus = null, Exchange Msg = null)
        {
            if (KeyNodes(Msg) != null)
            {
                foreach (XmlNode KeyNode in KeyNodes(Msg))
                {
                    if (KeyNode.SelectSingleNode(Model.propertiesNode_uuid)?.InnerText == KeyUuid)
                    {
                        if (RequiredStatus != null && KeyNode.SelectSingleNode(Model.propertiesNode_status)?.InnerText != RequiredStatus)
                        {
                            return false;
                        }
                        if (KeyNode.SelectSingleNode(Node) == null)
                        {
                            KeyNode.AppendChild(KeyNode.OwnerDocument.CreateElement(Node));
                        }
                        KeyNode.SelectSingleNode(Node).InnerText = Value;
                        ((XmlElement)KeyNode.SelectSingleNode(Node)).SetAttribute(Model.propertiesAttribute_changed, Model.SetXmlDateTime());
                        return Model.SaveProperties(Msg);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Rename a key
        /// </summary>
        public static bool RememberName(string KeyUuid, string Name, Exchange Msg = null)
        {
            return SetNode(KeyUuid, Model.propertiesNode_name, Name, null, Msg);
        }

        /// <summary>
        /// Deactivate an active key
        /// </summary>
        public static bool Disable(string KeyUuid)
        {
            return SetNode(KeyUuid, Model.propertiesNode_status, Model.propertiesValue_inactive, Model.propertiesValue_active);
        }

        /// <summary>
        /// Reactivate an inactive key
        /// </summary>
        public static bool Enable(string KeyUuid)
        {
            return SetNode(KeyUuid, Model.propertiesNode_status, Model.propertiesValue_active, Model.propertiesValue_inactive);
        }

        /// <summary>
        /// Delete an inactive key; the node stays with the status deleted
        /// </summary>
        public static bool Delete(string KeyUuid)
        {
            return SetNode(KeyUuid, Model.propertiesNode_status, Model.propertiesValue_deleted, Model.propertiesValue_inactive);
        }

        /// <summary>
        /// The password of a key, whatever its status
        /// </summary>
        public static string Password(string KeyUuid)
        {
            return Data.GetKeyPassword(KeyUuid);
        }

        public static bool RememberPassword(string KeyUuid, string Password)
        {
            return Data.UpdateKeyPassword(KeyUuid, Password);
        }

        /// <summary>
        /// Timestamp yyyyMMddHHmmssfff of the last password change, or null if never
        /// </summary>
        public static long? LastPasswordChange(string KeyUuid)
        {
            return Data.GetPasswordLastUpdate(KeyUuid);
        }

        /// <summary>
        /// The uuids of all tasks that have this key as a parameter in the selected status
        /// </summary>
        public static List<string> UsedBy(string KeyUuid, Model.StatusSelection ParameterStatus = Model.StatusSelection.Active, Exchange Msg = null)
        {
            var TaskUuids = new List<string>();
            if (Model.LoadProperties(Msg) != null)
            {
                foreach (XmlNode Uuid in Model.LoadProperties(Msg).SelectNodes(Model.BuildXPath(Model.propertiesNode_root, Model.propertiesNode_accounts, Model.propertiesNode_account, Model.propertiesNode_tasks, Model.propertiesNode_task, Model.propertiesNode_uuid)))
                {
                    if (Model.Accounts.Tasks.HasKey(Uuid.InnerText, KeyUuid, ParameterStatus, Msg))
                    {
                        TaskUuids.Add(Uuid.InnerText);
                    }
                }
            }
            return TaskUuids;
        }

        /// <summary>
        /// The stored filter flag for showing active keys
        /// </summary>
        public static bool ToggleActive()
        {
            return Model.LoadProperties()?.SelectSingleNode(Model.BuildXPath(Model.propertiesNode_root, Model.propertiesNode_memory, Model.propertiesNode_activeKeys))?.InnerText == Model.propertiesValue_true;
        }

        public static bool ToggleInactive()
        {
            return Model.LoadProperties()?.SelectSingleNode(Model.BuildXPath(Model.propertiesNode_root, Model.propertiesNode_memory, Model.propertiesNode_inactiveKeys))?.InnerText == Model.propertiesValue_true;
        }

        public static bool SetToggleActive(bool Switch)
        {
            return SetToggle(Model.propertiesNode_activeKeys, Switch);
        }

        public static bool SetToggleInactive(bool Switch)
        {
            return SetToggle(Model.propertiesNode_inactiveKeys, Switch);
        }

        private static bool SetToggle(string Node, bool Switch)
        {
            XmlNode Toggle = Model.LoadProperties()?.SelectSingleNode(Model.BuildXPath(Model.propertiesNode_root, Model.propertiesNode_memory, Node));
            if (Toggle == null)
            {
                return false;
            }
            Toggle.InnerText = Switch ? Model.propertiesValue_true : Model.propertiesValue_false;
            ((XmlElement)Toggle).SetAttribute(Model.propertiesAttribute_changed, Model.SetXmlDateTime());
            return Model.SaveProperties();
        }
    }
}
