// Stand-in for the Steamworks.NET API: a plain stand-in of a running, signed-in Steam client with its own workshop store.
// This file: the workshop (items kept in the store, see SteamManager.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Steamworks
{
    public static class SteamUGC
    {
        /// <summary>One workshop item in the stand-in's store.</summary>
        public class StoredItem
        {
            public ulong Id;
            public uint AppId;
            public ulong Owner;
            public string Title = "";
            public string Description = "";
            public ERemoteStoragePublishedFileVisibility Visibility = ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPrivate;
            public int FileSize;
            public string PreviewUrl = "";
            public uint VotesUp;
            public uint VotesDown;
            /// <summary>The signed-in user's vote: 1 up, -1 down, 0 none.</summary>
            public int UserVote;
            public bool Subscribed;
        }

        private class Update
        {
            public ulong Item;
            public string Title, Description, Content, Preview;
            public ERemoteStoragePublishedFileVisibility? Visibility;
        }

        private class Query
        {
            public uint AppId;
            public uint? Account;
            public string SearchText;
            public uint Page;
            public List<SteamUGCDetails_t> Results;
        }

        private const int ResultsPerPage = 50;

        private static List<StoredItem> items => SteamStore.Data.Items;
        private static readonly Dictionary<ulong, Update> updates = new Dictionary<ulong, Update>();
        private static readonly Dictionary<ulong, Query> queries = new Dictionary<ulong, Query>();
        private static ulong nextHandle = 1;

        private static StoredItem Find(PublishedFileId_t id)
        {
            return items.Find(i => i.Id == id.m_PublishedFileId);
        }

        #region Create and update

        public static SteamAPICall_t CreateItem(AppId_t nConsumerAppId, EWorkshopFileType eFileType)
        {
            var item = new StoredItem
            {
                Id = SteamStore.Data.NextItem++,
                AppId = nConsumerAppId.m_AppId,
                Owner = SteamUser.GetSteamID().m_SteamID,
            };
            items.Add(item);
            SteamStore.Save();
            return CallDispatcher.Post(new CreateItemResult_t
            {
                m_eResult = EResult.k_EResultOK,
                m_nPublishedFileId = new PublishedFileId_t(item.Id),
            });
        }

        public static UGCUpdateHandle_t StartItemUpdate(AppId_t nConsumerAppId, PublishedFileId_t nPublishedFileID)
        {
            var handle = nextHandle++;
            updates[handle] = new Update { Item = nPublishedFileID.m_PublishedFileId };
            return new UGCUpdateHandle_t(handle);
        }

        private static bool Change(UGCUpdateHandle_t handle, Action<Update> change)
        {
            if (!updates.TryGetValue(handle.m_UGCUpdateHandle, out var update)) return false;
            change(update);
            return true;
        }

        public static bool SetItemTitle(UGCUpdateHandle_t handle, string pchTitle)
        {
            return Change(handle, u => u.Title = pchTitle);
        }

        public static bool SetItemDescription(UGCUpdateHandle_t handle, string pchDescription)
        {
            return Change(handle, u => u.Description = pchDescription);
        }

        public static bool SetItemContent(UGCUpdateHandle_t handle, string pszContentFolder)
        {
            return Change(handle, u => u.Content = pszContentFolder);
        }

        public static bool SetItemPreview(UGCUpdateHandle_t handle, string pszPreviewFile)
        {
            return Change(handle, u => u.Preview = pszPreviewFile);
        }

        public static bool SetItemVisibility(UGCUpdateHandle_t handle, ERemoteStoragePublishedFileVisibility eVisibility)
        {
            return Change(handle, u => u.Visibility = eVisibility);
        }

        /// <summary>
        /// Applies the recorded fields: the item's size is the total bytes of the content folder's
        /// files, the preview becomes a file:// URL. Fails for an unknown or foreign item or a
        /// missing folder or preview file.
        /// </summary>
        public static SteamAPICall_t SubmitItemUpdate(UGCUpdateHandle_t handle, string pchChangeNote)
        {
            if (!updates.Remove(handle.m_UGCUpdateHandle, out var update)) return SteamAPICall_t.Invalid;
            var item = Find(new PublishedFileId_t(update.Item));
            var result = EResult.k_EResultOK;
            if (item == null) result = EResult.k_EResultFileNotFound;
            else if (item.Owner != SteamUser.GetSteamID().m_SteamID) result = EResult.k_EResultAccessDenied;
            else if (update.Content != null && !Directory.Exists(update.Content)) result = EResult.k_EResultFileNotFound;
            else if (update.Preview != null && !File.Exists(update.Preview)) result = EResult.k_EResultFileNotFound;
            if (result == EResult.k_EResultOK)
            {
                if (update.Title != null) item.Title = update.Title;
                if (update.Description != null) item.Description = update.Description;
                if (update.Visibility != null) item.Visibility = update.Visibility.Value;
                if (update.Content != null)
                {
                    item.FileSize = (int)new DirectoryInfo(update.Content)
                        .EnumerateFiles("*", SearchOption.AllDirectories).Sum(f => f.Length);
                }
                if (update.Preview != null)
                {
                    item.PreviewUrl = new Uri(Path.GetFullPath(update.Preview)).AbsoluteUri;
                }
                SteamStore.Save();
            }
            return CallDispatcher.Post(new SubmitItemUpdateResult_t
            {
                m_eResult = result,
            });
        }

        #endregion

        #region Queries

        /// <summary>The given account's items, oldest first.</summary>
        public static UGCQueryHandle_t CreateQueryUserUGCRequest(AccountID_t unAccountID, EUserUGCList eListType,
            EUGCMatchingUGCType eMatchingUGCType, EUserUGCListSortOrder eSortOrder, AppId_t nCreatorAppID,
            AppId_t nConsumerAppID, uint unPage)
        {
            return NewQuery(new Query { AppId = nConsumerAppID.m_AppId, Account = unAccountID.m_AccountID, Page = unPage });
        }

        /// <summary>All items the user may see (public ones and the user's own), best text match first.</summary>
        public static UGCQueryHandle_t CreateQueryAllUGCRequest(EUGCQuery eQueryType, EUGCMatchingUGCType eMatchingeMatchingUGCTypeFileType,
            AppId_t nCreatorAppID, AppId_t nConsumerAppID, uint unPage)
        {
            return NewQuery(new Query { AppId = nConsumerAppID.m_AppId, Page = unPage });
        }

        private static UGCQueryHandle_t NewQuery(Query query)
        {
            var handle = nextHandle++;
            queries[handle] = query;
            return new UGCQueryHandle_t(handle);
        }

        public static bool SetSearchText(UGCQueryHandle_t handle, string pSearchText)
        {
            if (!queries.TryGetValue(handle.m_UGCQueryHandle, out var query)) return false;
            query.SearchText = pSearchText;
            return true;
        }

        /// <summary>Runs the query now (the results are a snapshot); the completion comes on a later frame.</summary>
        public static SteamAPICall_t SendQueryUGCRequest(UGCQueryHandle_t handle)
        {
            if (!queries.TryGetValue(handle.m_UGCQueryHandle, out var query)) return SteamAPICall_t.Invalid;
            var user = SteamUser.GetSteamID().m_SteamID;
            IEnumerable<StoredItem> found = items.Where(i => i.AppId == query.AppId);
            if (query.Account != null)
            {
                found = found.Where(i => new CSteamID(i.Owner).GetAccountID().m_AccountID == query.Account.Value);
            }
            else
            {
                found = found.Where(i => i.Owner == user
                    || i.Visibility == ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPublic);
                var text = query.SearchText?.Trim();
                if (!string.IsNullOrEmpty(text))
                {
                    found = found.Where(i => Contains(i.Title, text) || Contains(i.Description, text))
                        .OrderBy(i => Contains(i.Title, text) ? 0 : 1);
                }
            }
            var all = found.ToList();
            var page = Math.Max(query.Page, 1u);
            query.Results = all.Skip((int)(page - 1) * ResultsPerPage).Take(ResultsPerPage).Select(Details).ToList();
            return CallDispatcher.Post(new SteamUGCQueryCompleted_t
            {
                m_handle = handle,
                m_eResult = EResult.k_EResultOK,
                m_unNumResultsReturned = (uint)query.Results.Count,
            });
        }

        private static bool Contains(string s, string text)
        {
            return s != null && s.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static SteamUGCDetails_t Details(StoredItem i)
        {
            return new SteamUGCDetails_t
            {
                m_nPublishedFileId = new PublishedFileId_t(i.Id),
                m_ulSteamIDOwner = i.Owner,
                m_rgchTitle = i.Title,
                m_rgchDescription = i.Description,
                m_eVisibility = i.Visibility,
                m_nFileSize = i.FileSize,
                m_unVotesUp = i.VotesUp,
                m_unVotesDown = i.VotesDown,
            };
        }

        private static Query Sent(UGCQueryHandle_t handle)
        {
            return queries.TryGetValue(handle.m_UGCQueryHandle, out var q) && q.Results != null ? q : null;
        }

        public static bool GetQueryUGCResult(UGCQueryHandle_t handle, uint index, out SteamUGCDetails_t pDetails)
        {
            pDetails = default;
            var query = Sent(handle);
            if (query == null || index >= query.Results.Count) return false;
            pDetails = query.Results[(int)index];
            return true;
        }

        public static bool GetQueryUGCPreviewURL(UGCQueryHandle_t handle, uint index, out string pchURL, uint cchURLSize)
        {
            pchURL = "";
            var query = Sent(handle);
            if (query == null || index >= query.Results.Count) return false;
            var item = Find(query.Results[(int)index].m_nPublishedFileId);
            pchURL = item?.PreviewUrl ?? "";
            return true;
        }

        public static bool ReleaseQueryUGCRequest(UGCQueryHandle_t handle)
        {
            return queries.Remove(handle.m_UGCQueryHandle);
        }

        #endregion

        #region Votes and subscriptions

        /// <summary>A new vote adds to a count; a changed vote moves from one count to the other.</summary>
        public static void SetUserItemVote(PublishedFileId_t nPublishedFileID, bool bVoteUp)
        {
            var item = Find(nPublishedFileID);
            if (item != null)
            {
                if (item.UserVote == 1) item.VotesUp--;
                if (item.UserVote == -1) item.VotesDown--;
                item.UserVote = bVoteUp ? 1 : -1;
                if (bVoteUp) item.VotesUp++;
                else item.VotesDown++;
                SteamStore.Save();
            }
        }

        public static SteamAPICall_t GetUserItemVote(PublishedFileId_t nPublishedFileID)
        {
            var item = Find(nPublishedFileID);
            return CallDispatcher.Post(new GetUserItemVoteResult_t
            {
                m_eResult = item != null ? EResult.k_EResultOK : EResult.k_EResultFileNotFound,
                m_bVotedUp = item != null && item.UserVote == 1,
                m_bVotedDown = item != null && item.UserVote == -1,
            });
        }

        public static void SubscribeItem(PublishedFileId_t nPublishedFileID)
        {
            var item = Find(nPublishedFileID);
            if (item == null) return;
            item.Subscribed = true;
            SteamStore.Save();
        }

        public static void UnsubscribeItem(PublishedFileId_t nPublishedFileID)
        {
            var item = Find(nPublishedFileID);
            if (item == null) return;
            item.Subscribed = false;
            SteamStore.Save();
        }

        /// <summary>EItemState flags of the item for the signed-in user.</summary>
        public static uint GetItemState(PublishedFileId_t nPublishedFileID)
        {
            var item = Find(nPublishedFileID);
            return (uint)(item != null && item.Subscribed ? EItemState.k_EItemStateSubscribed : EItemState.k_EItemStateNone);
        }

        #endregion
    }
}
