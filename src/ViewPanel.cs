/*
 * Searches Steam UGC items for this app by the input field's text and shows each result in a
 * reusable grid of item views. Search runs on enable when Global.steam is set and Steam is
 * initialized, or when called directly. It sends a ranked text-search query and sets the Query
 * state, so Update shows a seconds counter. When the callback arrives it clears that state, fills,
 * adds or hides views, repositions the grid and releases the query handle.
 */
using Newtonsoft.Json.Linq;
using Steamworks;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ViewPanel : MonoBehaviour
{
    public AppId_t AppID => AppId_t.Appid;
    private List<UGCItem> UGCItems = new List<UGCItem>();
    private float timer;
    [SerializeField] private UILabel displayText;
    [SerializeField] private GameObject itemPrefab;
    [SerializeField] private UIGrid grid;
    [SerializeField] private UIInput input;

    private State state;
    private CallResult<SteamUGCQueryCompleted_t> callResult;

    private void OnEnable()
    {
        if (!Global.steam) { return; }
        if (!SteamManager.Initialized) { return; }

        Search();
    }

    public void Search()
    {
        UnityEngine.Debug.Log("开始搜索列表");
        // The CallResult must stay alive until the query completes or the callback is never
        // delivered, so it is kept in a field.
        callResult = CallResult<SteamUGCQueryCompleted_t>.Create();
        // Asks for page 1 of results, with the same app ID passed as both the creator and the
        // consumer app.
        var query = SteamUGC.CreateQueryAllUGCRequest(EUGCQuery.k_EUGCQuery_RankedByTextSearch, EUGCMatchingUGCType.k_EUGCMatchingUGCType_Items, AppID, AppID, 1);
        SteamUGC.SetSearchText(query, input.value);
        SteamAPICall_t handle = SteamUGC.SendQueryUGCRequest(query);

        state = State.Query;
        timer = 0;
        callResult.Set(handle, UGCQueryCompleted);
    }

    private void UGCQueryCompleted(SteamUGCQueryCompleted_t result, bool bIOFailure)
    {
        // This stops the counter in Update, and the label is cleared whether the query succeeded
        // or not.
        state = State.Default;
        displayText.text = "";

        if (result.m_eResult == EResult.k_EResultOK)
        {
            UnityEngine.Debug.Log("result returned num:" + result.m_unNumResultsReturned);
            var count = result.m_unNumResultsReturned;

            // With more results than views, each result index is walked and views are created as
            // needed. Otherwise the existing views are walked and those past the result count are
            // hidden: with 5 views and 3 results, views 3 and 4 are hidden.
            if (count > UGCItems.Count)
            {
                for (uint i = 0; i < count; i++)
                {
                    SteamUGC.GetQueryUGCResult(result.m_handle, i, out SteamUGCDetails_t details);
                    // Results under 3000 bytes are skipped, and their reused view is hidden.
                    if (details.m_nFileSize < 3000)
                    {
                        if (i < UGCItems.Count) UGCItems[(int)i].gameObject.SetActive(false);
                        continue;
                    }

                    SteamUGC.GetQueryUGCPreviewURL(result.m_handle, i, out string previewUrl, 200);

                    //情况1 数量超出原有，需要新增
                    while (i >= UGCItems.Count)
                    {
                        var item = Instantiate(itemPrefab, grid.transform).GetComponent<UGCItem>();
                        UGCItems.Add(item);
                    }

                    UGCItems[(int)i].Set(details, previewUrl);
                }
            }
            else
            {
                for (uint i = 0; i < UGCItems.Count; i++)
                {
                    if (i < count)
                    {
                        SteamUGC.GetQueryUGCResult(result.m_handle, i, out SteamUGCDetails_t details);

                        if (details.m_nFileSize < 3000)
                        {
                            UGCItems[(int)i].gameObject.SetActive(false);
                            continue;
                        }
                        SteamUGC.GetQueryUGCPreviewURL(result.m_handle, i, out string previewUrl, 200);
                        UGCItems[(int)i].Set(details, previewUrl);
                    }
                    else
                    {
                        UGCItems[(int)i].gameObject.SetActive(false);
                    }
                }
            }

            grid.Reposition();
        }

        // The handle is released on every path, including failed queries, and only after all
        // result reads are done.
        SteamUGC.ReleaseQueryUGCRequest(result.m_handle);
    }

    private void Update()
    {
        if (state == State.Query)
        {
            timer += Time.deltaTime;
            // Shows elapsed whole seconds rounded up: 1.2 seconds shows 2.
            displayText.text = Mathf.CeilToInt(timer).ToString();
        }
    }
}
