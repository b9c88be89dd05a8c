/*
 * Shows one Steam Workshop item in a list and handles subscribing and voting on it. Set fills the
 * labels from the item details, reads the subscription bit, starts loading the preview image and
 * asks Steam for the user's vote, which GetVoteResult applies to the marks. The vote buttons keep
 * voteState and the two counters in step with the marks and send the vote to Steam. The subscribe
 * toggle subscribes or unsubscribes when its value differs from the recorded state.
 */
using System.Collections;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

public class UGCItem : MonoBehaviour
    {
        public UILabel title, athor, sizeLabel, desc, voteUp, voteDown;
        public UIToggle toggle_subscribe;
        public UITexture texture;
        public UIButton toggle_voteUp, toggle_voteDown;
        public GameObject voteUp_mark, voteDown_mark;

        /// <summary>
        /// Local copies of the up and down counts, changed on each vote so the labels update
        /// without a new query.
        /// </summary>
        private uint recomm;
        private uint nonrecomm;

        /// <summary>
        /// Fallback text shown when the item has no description.
        /// </summary>
        private const string defaultDesc = "这个家伙很懒，什么都没有写...";

        private EWorkshopVote voteState = EWorkshopVote.k_EWorkshopVoteUnvoted;
        private void Awake()
        {
            EventDelegate.Add(toggle_subscribe.onChange, OnSubscribe);
            EventDelegate.Add(toggle_voteUp.onClick, OnVoteUp);
            EventDelegate.Add(toggle_voteDown.onClick, OnVoteDown);
            texture = GetComponentInChildren<UITexture>();
        }

        private void OnVoteUp()
        {
            // Unvoted and later are handled alike. A repeat up vote does nothing, and switching
            // from a down vote moves one count from the down total to the up total.
            switch (voteState)
            {
                case EWorkshopVote.k_EWorkshopVoteUnvoted:
                case EWorkshopVote.k_EWorkshopVoteLater:
                    voteState = EWorkshopVote.k_EWorkshopVoteFor;
                    voteUp_mark.SetActive(true);
                    voteDown_mark.SetActive(false);
                    recomm += 1;
                    voteUp.text = recomm.ToString();
                    SteamUGC.SetUserItemVote(data.m_nPublishedFileId, true);
                    break;
                case EWorkshopVote.k_EWorkshopVoteFor:
                    break;
                case EWorkshopVote.k_EWorkshopVoteAgainst:
                    voteState = EWorkshopVote.k_EWorkshopVoteFor;
                    voteUp_mark.SetActive(true);
                    voteDown_mark.SetActive(false);
                    recomm += 1;
                    nonrecomm -= 1;
                    voteUp.text = recomm.ToString();
                    voteDown.text = (nonrecomm).ToString();
                    SteamUGC.SetUserItemVote(data.m_nPublishedFileId, true);
                    break;
            }
        }

        private void OnVoteDown()
        {
            // Mirrors OnVoteUp: a repeat down vote does nothing, and switching from an up vote
            // moves one count to the down total.
            switch (voteState)
            {
                case EWorkshopVote.k_EWorkshopVoteUnvoted:
                case EWorkshopVote.k_EWorkshopVoteLater:
                    voteState = EWorkshopVote.k_EWorkshopVoteAgainst;
                    voteUp_mark.SetActive(false);
                    voteDown_mark.SetActive(true);
                    nonrecomm += 1;
                    voteDown.text = nonrecomm.ToString();
                    SteamUGC.SetUserItemVote(data.m_nPublishedFileId, false);
                    break;
                case EWorkshopVote.k_EWorkshopVoteFor:
                    voteState = EWorkshopVote.k_EWorkshopVoteAgainst;
                    voteUp_mark.SetActive(false);
                    voteDown_mark.SetActive(true);
                    recomm -= 1;
                    nonrecomm += 1;
                    voteUp.text = recomm.ToString();
                    voteDown.text = (nonrecomm).ToString();
                    SteamUGC.SetUserItemVote(data.m_nPublishedFileId, false);
                    break;
                case EWorkshopVote.k_EWorkshopVoteAgainst:
                    break;
            }
        }

        private SteamUGCDetails_t data;
        private bool subscribed;
        private string arthorName;
        private CallResult<GetUserItemVoteResult_t> voteResult;

        public void Set(SteamUGCDetails_t data, string pchURL)
        {
            this.data = data;
            title.text = data.m_rgchTitle;
            var athorId = (CSteamID) data.m_ulSteamIDOwner;
            arthorName = SteamFriends.GetFriendPersonaName(athorId);
            athor.text = "by: " + arthorName;
            string description = data.m_rgchDescription;
            if (string.IsNullOrEmpty(description))
            {
                description = defaultDesc;
            }

            desc.text = description;

            recomm = data.m_unVotesUp;
            nonrecomm = data.m_unVotesDown;
            voteUp.text = data.m_unVotesUp.ToString();
            voteDown.text = data.m_unVotesDown.ToString();
            //size
            int kb = data.m_nFileSize / 1024;
            if (kb > 1024)
            {
                int mb = kb / 1024;
                if (mb > 1024)
                {
                    int gb = mb / 1024;
                    mb = (mb - gb*1024) / 100;
                    sizeLabel.text = string.Format("{0}.{1}G", gb, mb);
                }
                else
                {
                    kb = (kb - mb * 1024) / 100;
                    sizeLabel.text = string.Format("{0}.{1}M", mb, kb);
                }
            }
            else
            {
                int tenths = (data.m_nFileSize - kb*1024) / 100;
                sizeLabel.text = string.Format("{0}.{1}k", kb, tenths);
            }

            //toggle
            uint state = SteamUGC.GetItemState(data.m_nPublishedFileId);
            // Subscribed when the subscribed bit is set in the item state flags, whatever other
            // bits are set.
            subscribed = (state & (uint) EItemState.k_EItemStateSubscribed) == (uint) EItemState.k_EItemStateSubscribed;
            toggle_subscribe.Set(subscribed);


            // Loading runs on the Director so it can proceed while this object is inactive. An
            // earlier load is stopped so its image cannot replace the new one.
            if (coroutine != null)
                MonoSingleton<Director>.Instance.StopCoroutine(coroutine);
            coroutine= MonoSingleton<Director>.Instance.StartCoroutine(LoadTex(pchURL));

            // The call result invokes GetVoteResult when Steam answers the vote query.
            voteResult = CallResult<GetUserItemVoteResult_t>.Create();
            voteResult.Set(SteamUGC.GetUserItemVote(data.m_nPublishedFileId), GetVoteResult);
        }

        void GetVoteResult(GetUserItemVoteResult_t detail, bool bIOFalure)
        {
            // Only a successful reply changes the marks; otherwise voteState stays as it was.
            if (detail.m_eResult == EResult.k_EResultOK)
            {
                if (detail.m_bVotedUp)
                {
                    voteState = EWorkshopVote.k_EWorkshopVoteFor;
                    voteUp_mark.SetActive(true);
                    voteDown_mark.SetActive(false);
                }
                else if (detail.m_bVotedDown)
                {
                    voteState = EWorkshopVote.k_EWorkshopVoteAgainst;
                    voteUp_mark.SetActive(false);
                    voteDown_mark.SetActive(true);
                }
                else
                {
                    voteState = EWorkshopVote.k_EWorkshopVoteUnvoted;
                    voteUp_mark.SetActive(false);
                    voteDown_mark.SetActive(false);
                }
            }
        }

        void OnSubscribe()
        {
            // Returns when the toggle already matches the recorded state, such as when Set syncs
            // it from Steam, so no request is sent twice.
            if (subscribed == toggle_subscribe.value) return;
            subscribed = toggle_subscribe.value;
            if (subscribed)
                SteamUGC.SubscribeItem(data.m_nPublishedFileId);
            else
                SteamUGC.UnsubscribeItem(data.m_nPublishedFileId);
        }


        private Coroutine coroutine;

        IEnumerator LoadTex(string url)
        {
            WWW www = new WWW(url);
            yield return www;
            // LoadImage replaces the 204×171 starting size with the size of the downloaded image.
            Texture2D picture = new Texture2D(204, 171);
            picture.LoadImage(www.bytes);
            www.Dispose();
           
            texture.mainTexture = picture;
            gameObject.SetActive(true);
            // Activates the item and asks its parents to reposition now that it has an image.
            SendMessageUpwards("Reposition");
            // When Steam has not yet resolved the owner's name, the name is requested and polled
            // once per frame until it changes, and then the label is updated.
            if (arthorName == "[unknown]")
            {
                var athorId = (CSteamID) data.m_ulSteamIDOwner;
                SteamFriends.RequestUserInformation(athorId,true);
                while (arthorName == "[unknown]")
                {
                    yield return null;
                    arthorName = SteamFriends.GetFriendPersonaName(athorId);
                }
                athor.text = "by: " + arthorName;
            }
        }
    }
