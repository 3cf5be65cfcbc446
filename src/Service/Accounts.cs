/*
 * Reads account records out of the XML properties document returned by LoadProperties and turns
 * them into Accounts objects. All walks every status element on the path built from "Scripty" and
 * the accounts, account and status node names. It filters by the requested status, builds one
 * object per match from the text of the account's child elements, and can sort the result by rank.
 * ByUuid walks the uuid elements instead and returns the first account whose uuid matches,
 * provided its status fits the selection. Both methods pass their optional Exchange on to
 * LoadProperties, and both return an empty result rather than null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Scripty.Service
{
    internal partial class Model
    {
        public partial class Accounts
        {
            /// <summary>
            /// One account as read from the XML. Each field holds the inner text of the matching
            /// child element under the account element, or null when that element is absent. All
            /// values stay strings; Rank is parsed to an int only when All sorts by ranking.
            /// </summary>
            public string? Title;
            public string? Uuid;
            public string? IdKey;
            public string? Status;
            public string? Repository;
            public string? LastTaskType;
            public string? Rank;
            public string? ChildSorting;

            /// <summary>
            /// Returns the accounts whose status text equals the constant tied to AccountStatus, or
            /// every account for StatusSelection.All. Matching starts from the status element, so
            /// an account element with no status child is never returned, not even for All. The
            /// list is in document order unless Sorting is Ranking. When LoadProperties yields
            /// null, the result is an empty list, not null.
            /// </summary>
            public static List<Accounts> All(StatusSelection AccountStatus = StatusSelection.Active, SortingType Sorting = SortingType.Default, Exchange? Msg = null)
            {
                List<Accounts> AccountsList = new List<Accounts>();

                // LoadProperties is evaluated here and again for the query below. This check makes
                // an unavailable properties document give an empty list instead of a null
                // dereference.
                if (LoadProperties(Msg) != null)
                {
                    //All accounts
                    foreach (System.Xml.XmlNode selectedNode in LoadProperties(Msg).SelectNodes(
                        BuildXPath(new[]
                        {
                            "Scripty",
                            propertiesNode_accounts,
                            propertiesNode_account,
                            propertiesNode_status
                        })
                        ))
                    {
                        // Each filtered case compares the status text exactly, case-sensitive and
                        // untrimmed, against its constant, so a status with extra whitespace
                        // matches none of the first three cases.
                        switch (AccountStatus)
                        {
                            case StatusSelection.Active:

                                if (selectedNode.InnerText == propertiesValue_active)
                                {
                                    // Every field is read from selectedNode.ParentNode, the
                                    // account element, by a relative single-node query. A missing
                                    // child element gives null for that field instead of throwing.
                                    AccountsList.Add(new Accounts()
                                    {
                                        Title = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_title })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_title })).InnerText : null,
                                        Uuid = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_uuid })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_uuid })).InnerText : null,
                                        IdKey = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_idKey })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_idKey })).InnerText : null,
                                        Status = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_status })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_status })).InnerText : null,
                                        LastTaskType = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_lastTaskType })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_lastTaskType })).InnerText : null,
                                        Repository = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_repository })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_repository })).InnerText : null,
                                        Rank = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_rank })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_rank })).InnerText : null,
                                        ChildSorting = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_childSorting })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_childSorting })).InnerText : null
                                    });
                                }

                                break;

                            // Builds the object the same way as the Active case; only the status
                            // constant compared differs.
                            case StatusSelection.Inactive:

                                if (selectedNode.InnerText == propertiesValue_inactive)
                                {
                                    AccountsList.Add(new Accounts()
                                    {
                                        Title = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_title })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_title })).InnerText : null,
                                        Uuid = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_uuid })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_uuid })).InnerText : null,
                                        IdKey = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_idKey })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_idKey })).InnerText : null,
                                        Status = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_status })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_status })).InnerText : null,
                                        LastTaskType = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_lastTaskType })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_lastTaskType })).InnerText : null,
                                        Repository = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_repository })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_repository })).InnerText : null,
                                        Rank = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_rank })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_rank })).InnerText : null,
                                        ChildSorting = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_childSorting })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_childSorting })).InnerText : null
                                    });
                                }

                                break;

                            // Same construction again, keeping only accounts whose status equals
                            // the deleted constant.
                            case StatusSelection.Deleted:

                                if (selectedNode.InnerText == propertiesValue_deleted)
                                {
                                    AccountsList.Add(new Accounts()
                                    {
                                        Title = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_title })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_title })).InnerText : null,
                                        Uuid = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_uuid })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_uuid })).InnerText : null,
                                        IdKey = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_idKey })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_idKey })).InnerText : null,
                                        Status = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_status })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_status })).InnerText : null,
                                        LastTaskType = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_lastTaskType })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_lastTaskType })).InnerText : null,
                                        Repository = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_repository })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_repository })).InnerText : null,
                                        Rank = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_rank })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_rank })).InnerText : null,
                                        ChildSorting = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_childSorting })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_childSorting })).InnerText : null
                                    });
                                }

                                break;

                            // No status filter: every account that has a status element is added,
                            // whatever its value.
                            case StatusSelection.All:

                                AccountsList.Add(new Accounts()
                                {
                                    Title = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_title })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_title })).InnerText : null,
                                    Uuid = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_uuid })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_uuid })).InnerText : null,
                                    IdKey = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_idKey })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_idKey })).InnerText : null,
                                    Status = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_status })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_status })).InnerText : null,
                                    LastTaskType = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_lastTaskType })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_lastTaskType })).InnerText : null,
                                    Repository = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_repository })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_repository })).InnerText : null,
                                    Rank = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_rank })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_rank })).InnerText : null,
                                    ChildSorting = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_childSorting })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_childSorting })).InnerText : null
                                });

                                break;


                            // StatusSelection values other than the four handled add nothing, so
                            // the list stays empty.
                            default:
                                break;
                        }
                    }
                }

                // Sorting is skipped for zero or one entries, so a lone account with a missing or
                // non-numeric Rank comes back without error.
                if (AccountsList.Count > 1 && Sorting == SortingType.Ranking)
                {
                    AccountsList.Sort(delegate (Accounts x, Accounts y)
                    {
                        // Every listed account needs a Rank that parses as an int; int.Parse
                        // throws on null or non-numeric text, and that exception leaves All.
                        // Example: ranks "10", "2", "7" sort numerically to 2, 7, 10, not as
                        // strings to 10, 2, 7. List.Sort is not stable, so accounts with equal
                        // ranks may change order.
                        return int.Parse(x.Rank).CompareTo(int.Parse(y.Rank));
                    });
                }

                return AccountsList;
            }

            /// <summary>
            /// Finds the account whose uuid element text equals AccountUuid and returns it if its
            /// status fits AccountStatus. Only the first uuid match in document order is
            /// considered: if its status does not fit, the search stops rather than checking later
            /// duplicates. Every miss gives a new Accounts with all fields null, never null itself,
            /// so callers detect a miss by testing fields such as Uuid or Title.
            /// </summary>
            public static Accounts ByUuid(string AccountUuid, StatusSelection AccountStatus = StatusSelection.Active, Exchange? Msg = null)
            {
                // Filled in only on a uuid match; on a status mismatch this populated object is
                // discarded in favour of a blank one.
                Accounts Account = new Accounts();

                if (LoadProperties(Msg) != null)
                {
                    //All accounts
                    foreach (System.Xml.XmlNode selectedNode in LoadProperties(Msg).SelectNodes(
                        BuildXPath(new[]
                        {
                            "Scripty",
                            propertiesNode_accounts,
                            propertiesNode_account,
                            propertiesNode_uuid
                        })
                        ))
                    {
                        // Exact, case-sensitive comparison; a null AccountUuid matches nothing and
                        // so yields the blank result.
                        if (AccountUuid == selectedNode.InnerText)
                        {
                            // Fields are read as in All, each from the account element and null
                            // when the child is missing. Uuid is re-read here, so on a match it
                            // equals AccountUuid.
                            Account.Title = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_title })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_title })).InnerText : null;
                            Account.Uuid = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_uuid })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_uuid })).InnerText : null;
                            Account.IdKey = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_idKey })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_idKey })).InnerText : null;
                            Account.Status = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_status })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_status })).InnerText : null;
                            Account.LastTaskType = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_lastTaskType })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_lastTaskType })).InnerText : null;
                            Account.Repository = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_repository })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_repository })).InnerText : null;
                            Account.Rank = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_rank })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_rank })).InnerText : null;
                            Account.ChildSorting = (selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_childSorting })) != null) ? selectedNode.ParentNode.SelectSingleNode(BuildXPath(new[] { propertiesNode_childSorting })).InnerText : null;

                            // All accepts any stored status, including a missing status element
                            // (null Status).
                            if (AccountStatus == StatusSelection.All)
                            {
                                return Account;
                            }

                            // Example: asking for Active when the stored status equals the
                            // inactive constant fails all three branches and reaches the break.
                            if (AccountStatus == StatusSelection.Active && Account.Status == propertiesValue_active)
                            {
                                return Account;
                            }
                            else if (AccountStatus == StatusSelection.Inactive && Account.Status == propertiesValue_inactive)
                            {
                                return Account;
                            }
                            else if (AccountStatus == StatusSelection.Deleted && Account.Status == propertiesValue_deleted)
                            {
                                return Account;
                            }
                            else
                            {
                                // Leaving the loop here means later account elements with the same
                                // uuid are never checked.
                                break;
                            }
                        }

                    }
                }

                // Reached on no match, on a status mismatch, or when the document is null. A fresh
                // instance is returned, so none of the fields read above reach the caller.
                return new Accounts();
            }
        }
    }
}
