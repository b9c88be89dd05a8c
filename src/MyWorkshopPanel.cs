/*
 * Runs a Steam Workshop upload panel. On enable it lists preview images from the install folder
 * and queries the user's earliest published item for this app. If that item is owned by the user
 * and not banned, its id, title, description and visibility fill the form, and it counts as
 * existing. Submitting either updates that item directly or first creates a new community item and
 * updates it from the creation callback. Each Steam call sets the shared state to Query, Creating
 * or Update, and LateUpdate uses that state to disable the commit button and animate the status
 * text; the callbacks return it to Default.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Steamworks;
using UnityEngine;

public class MyWorkshopPanel : MonoBehaviour
{
    public GameObject submitPanel;
    public UILabel displayText;
    public UIInput inputField;
    public UIInput descField;
    public UIToggle toggle_private;
    public UIToggle togger_friendonly;
    public UIToggle toggle_public;
    public UIToggle toggle_check;
    public UIPopupList dropdown;
    public UITexture preview;
    public UIButton cmtBtn;
    /// <summary>
    /// Maps each preview file name, as shown in the dropdown, to its full path. GetPreviews fills
    /// it and SubmitToWorkshop reads it with the dropdown's current value.
    /// </summary>
    private Dictionary<string, string> paths = new Dictionary<string, string>();
    /// <summary>
    /// Maps the same file names to their loaded textures, for SetPreview.
    /// </summary>
    private Dictionary<string, Texture> cache = new Dictionary<string, Texture>();

    /// <summary>
    /// Id of the item being edited. It comes from the query result or from CreateItem, and is used
    /// by StartItemUpdate and by the overlay page URL.
    /// </summary>
    private PublishedFileId_t PublishedFileId;

    // Call results are kept in fields until they complete, or they can be collected first.
    private CallResult<SteamUGCQueryCompleted_t> queryResult;
    private CallResult<CreateItemResult_t> createResult;
    private CallResult<SubmitItemUpdateResult_t> updateResult;

    /// <summary>
    /// Fully transparent red; LateUpdate fades the status text between this and opaque red.
    /// </summary>
    private Color blank = new Color(1, 0, 0, 0);

    /// <summary>
    /// In the Default state it counts down the seconds until the status text is cleared (3 after a
    /// query, 5 after a submit). In the Query state it counts up and is shown as elapsed seconds.
    /// </summary>
    private float timer;

    /// <summary>
    /// Set once an owned item has been found or created; UpdateWorkshop uses it to choose between
    /// updating and creating.
    /// </summary>
    private bool exist;

    public AppId_t AppID => AppId_t.Appid;

    public bool isCheck => toggle_check.value;

    #region UI

    /// <summary>
    /// An existing item is updated at once. Otherwise an item is created first, and
    /// CreateItemFinished then calls SubmitToWorkshop.
    /// </summary>
    public void UpdateWorkshop()
    {
        if (exist)
        {
            SubmitToWorkshop();
            return;
        }
        OnCreateItemBtnClick();
    }

    void SubmitToWorkshop()
    {
        // Runs first so that the content folder exists, named after the current title, before
        // SetItemContent points at the workshop directory.
        CheckDirectories();
        UGCUpdateHandle_t handle = SteamUGC.StartItemUpdate(AppID, PublishedFileId);
        updateResult = CallResult<SubmitItemUpdateResult_t>.Create();
        string title = inputField.value.Trim();
        // The dropdown value must be a file name that GetPreviews collected; any other value makes
        // this lookup throw.
        string previewPath = paths[dropdown.value];
        string desc = descField.value.Trim();
        SteamUGC.SetItemTitle(handle, title);
        SteamUGC.SetItemContent(handle, Global.WorkshopDir);
        SteamUGC.SetItemPreview(handle, previewPath);
        SteamUGC.SetItemDescription(handle, desc);
        // The first toggle that is on wins, checked in the order private, friends-only, public. If
        // none is on, this update sets no visibility.
        if (toggle_private.value)
        {
            SteamUGC.SetItemVisibility(handle, ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPrivate);
        }
        else if (togger_friendonly.value)
        {
            SteamUGC.SetItemVisibility(handle, ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityFriendsOnly);
        }
        else if (toggle_public.value)
        {
            SteamUGC.SetItemVisibility(handle, ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPublic);
        }
        // The second argument is the change note stored with this update.
        SteamAPICall_t apicall = SteamUGC.SubmitItemUpdate(handle, "submit");
        updateResult.Set(apicall, SubmitItemFinished);
        displayText.text = "正在提交..";
        state = State.Update;
    }

    #endregion UI

    #region Work Shop

    void OnEnable()
    {
        // Without Steam, or before SteamManager has initialized, the panel is left unfilled: no
        // previews, no query.
        if (!Global.steam) return;

        if (!SteamManager.Initialized) return;
        InitSubmitPanel();
    }

    /// <summary>
    /// Only files directly in dirp are read, and the extension test is case-sensitive, so "a.PNG"
    /// is skipped. Images load one after another. Each name enters the dropdown only from its load
    /// callback, and after the loop the first dropdown item is selected, so at least one image must
    /// have loaded.
    /// </summary>
    IEnumerator GetPreviews(string dirp)
    {
        DirectoryInfo directory = new DirectoryInfo(dirp);//路径
        FileSystemInfo[] files = directory.GetFileSystemInfos();
        foreach (var file in files)
        {
            if (file is FileInfo)
            {
                string extension = Path.GetExtension(file.FullName);
                if (extension == ".png" || extension == ".jpg")
                {
                    string fileName = file.Name;
                    string path = file.FullName.Trim();
                    // The path is stored before loading, so an image whose callback never runs has
                    // a path but no dropdown entry or cached texture.
                    paths[fileName] = path;
                    yield return Tools.LoadTexture(path, x =>
                    {
                        dropdown.AddItem(fileName);
                        cache[fileName] = x;
                    });
                }
                else
                {
                    continue;
                }
            }
        }
        dropdown.value = dropdown.items[0];
        dropdown.GetComponent<UILabel>().SetCurrentSelection();
    }

    void InitSubmitPanel()
    {
        Debug.Log("初始化我的创意工坊");
        dropdown.Clear();

        // The preview coroutine runs alongside the query rather than before it.
        StartCoroutine(GetPreviews(Global.InstallPath + "/"));
        queryResult = CallResult<SteamUGCQueryCompleted_t>.Create();
        AccountID_t accountID = SteamUser.GetSteamID().GetAccountID();
        EUserUGCList eUserUGCList = EUserUGCList.k_EUserUGCList_Published;
        EUGCMatchingUGCType eUGCMatchingUGCType = EUGCMatchingUGCType.k_EUGCMatchingUGCType_Items;
        EUserUGCListSortOrder eUserUGCListSortOrder = EUserUGCListSortOrder.k_EUserUGCListSortOrder_CreationOrderAsc;
        // Asks for this user's published items for AppID (as both creator and consumer app), items
        // only, oldest first, page 1. Result index 0 is therefore the earliest item the user
        // published.
        var query = SteamUGC.CreateQueryUserUGCRequest(accountID,
                                                      eUserUGCList,
                                                      eUGCMatchingUGCType,
                                                      eUserUGCListSortOrder,
                                                      AppID,
                                                      AppID,
                                                      1);
        var apicall = SteamUGC.SendQueryUGCRequest(query);
        // Query state with the timer at zero makes LateUpdate show the seconds elapsed until
        // UGCQueryCompleted runs.
        state = State.Query;
        timer = 0;
        queryResult.Set(apicall, UGCQueryCompleted);
    }

    /// <summary>
    /// Sets a 3-second status display. The title defaults to the persona-based name and is replaced
    /// only when the first result is owned by the current user and not banned. bIOFailure is not
    /// read.
    /// </summary>
    void UGCQueryCompleted(SteamUGCQueryCompleted_t result, bool bIOFailure)
    {
        timer = 3;
        state = State.Default;
        displayText.text = result.m_eResult == EResult.k_EResultOK ? "查询成功" : result.m_eResult + "";
        string name = GetDefaultName();
        SteamUGCDetails_t pDetails;
        if (result.m_eResult == EResult.k_EResultOK)
        {
            if (SteamUGC.GetQueryUGCResult(result.m_handle, 0, out pDetails))
            {
                if (pDetails.m_ulSteamIDOwner == SteamUser.GetSteamID().m_SteamID && !pDetails.m_bBanned)
                {
                    PublishedFileId = pDetails.m_nPublishedFileId;
                    name = pDetails.m_rgchTitle;
                    descField.value = pDetails.m_rgchDescription;
                    // A visibility value outside these three cases leaves the toggles as they
                    // were.
                    switch (pDetails.m_eVisibility)
                    {
                        case ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPublic:
                            toggle_public.value = true;
                            break;

                        case ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityFriendsOnly:
                            togger_friendonly.value = true;
                            break;

                        case ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPrivate:
                            toggle_private.value = true;
                            break;
                    }
                    exist = true;
                }
            }
        }
        SetInputText(name);
        // The handle is released after the first result is read, whether or not the query
        // succeeded.
        SteamUGC.ReleaseQueryUGCRequest(result.m_handle);
    }

    /// <summary>
    /// A name that has no cached texture is ignored, and the preview keeps its previous texture.
    /// </summary>
    public void SetPreview(string value)
    {
        if (cache.ContainsKey(value))
        {
            preview.mainTexture = cache[value];
        }
    }

    public void OnCreateItemBtnClick()
    {
        // The callback is bound at Create here, but bound at Set in SubmitToWorkshop.
        createResult = CallResult<CreateItemResult_t>.Create(CreateItemFinished);
        SteamAPICall_t apicall = SteamUGC.CreateItem(AppID, EWorkshopFileType.k_EWorkshopFileTypeCommunity);
        createResult.Set(apicall);
        displayText.text = "创建中..";
        state = State.Creating;
    }

    /// <summary>
    /// On success the new id is stored and exist is set, so later commits go straight to update.
    /// SubmitToWorkshop then uploads the content right away.
    /// </summary>
    void CreateItemFinished(CreateItemResult_t result, bool bIOFailure)
    {
        if (result.m_eResult == EResult.k_EResultOK)
        {
            PublishedFileId = result.m_nPublishedFileId;
            displayText.text = "作品创建成功";
            exist = true;
            SubmitToWorkshop();
        }
        else
        {
            // On failure the status shows the EResult name, and the state goes back to Default, so
            // the button can be enabled again.
            displayText.text = result.m_eResult + "";
            state = State.Default;
        }
    }

    /// <summary>
    /// The Steam persona name followed by a fixed suffix; it serves as the title when none is known
    /// or entered.
    /// </summary>
    string GetDefaultName()
    {
        return $"{SteamFriends.GetPersonaName()}的故事";
    }

    /// <summary>
    /// Sets both the input value and its label, so the shown text matches even without an input
    /// event.
    /// </summary>
    void SetInputText(string text)
    {
        inputField.value = text;
        inputField.label.text = text;
    }

    void CreateDirectory(string name)
    {
        ISteam.CreateWorkshopDir(Global.InstallPath, name);
    }

    /// <summary>
    /// On success the Steam overlay opens the item's page. On failure the status shows the IO flag
    /// and result, for example "False|k_EResultTimeout". Either way the text turns solid red for 5
    /// seconds, because the Default state in LateUpdate returns before the colour fade.
    /// </summary>
    void SubmitItemFinished(SubmitItemUpdateResult_t result, bool bIOFailure)
    {
        if (result.m_eResult == EResult.k_EResultOK)
        {
            state = State.Default;
            Debug.Log("submit item ok");
            ActivateGameOverLayToWebPage();
            displayText.text = "提交成功";
        }
        else
        {
            displayText.text = bIOFailure + "|" + result.m_eResult;
        }
        timer = 5;
        displayText.color = Color.red;
        state = State.Default;
    }

    /// <summary>
    /// If the workshop directory exists, the Story folder named after the title is kept, created
    /// when Story has no subfolders, or renamed from another folder. For example, with folders "A"
    /// and "B" and the title "C", the last folder enumerated is renamed to "C". If the directory is
    /// missing, an empty title is replaced by the default name first. The three listed files are
    /// checked in every case.
    /// </summary>
    void CheckDirectories()
    {
        string name = inputField.value.Trim();
        if (Directory.Exists(Global.WorkshopDir))
        {
            string folderName = GetCurrentFolder(name);
            if (string.IsNullOrEmpty(folderName))
            {
                Directory.CreateDirectory(Global.WorkshopDir + "/Story/" + name);
            }
            else if (folderName != name)
            {
                ISteam.RenameWorkshopStory(folderName, name);
            }
        }
        else
        {
            if (string.IsNullOrEmpty(name))
            {
                name = GetDefaultName();
                SetInputText(name);
            }
            CreateDirectory(name);
        }
        ISteam.CheckFiles(new string[] { "/main.op", "/actors.setting", "/positions.setting" });
    }

    /// <summary>
    /// Returns name when a subfolder has exactly that name. Otherwise it returns the last subfolder
    /// enumerated, or null when Story has none.
    /// </summary>
    private static string GetCurrentFolder(string name)
    {
        DirectoryInfo di = new DirectoryInfo(Global.WorkshopDir + "/Story");//路径
        DirectoryInfo[] directories = di.GetDirectories();
        string lastFolder = null;
        foreach (var folder in directories)
        {
            if (folder.Name == name) return name;
            lastFolder = folder.Name;
        }
        return lastFolder;
    }

    public void ActivateGameOverLayToWebPage()
    {
        SteamFriends.ActivateGameOverlayToWebPage("steam://url/CommunityFilePage/" + PublishedFileId.m_PublishedFileId);
    }

    #endregion Work Shop

    /// <summary>
    /// Default counts the timer down, clears the text once it drops below zero, runs Show and skips
    /// the fade. Query disables the button and shows whole elapsed seconds (1.2 s shows "2"), also
    /// without fading. Update and Creating disable the button and fall through to the fade.
    /// </summary>
    private void LateUpdate()
    {
        switch (state)
        {
            case State.Default:
                if (timer >= 0)
                {
                    timer -= Time.deltaTime;
                    if (timer < 0) displayText.text = "";
                }
                Show();
                return;

            case State.Query:
                cmtBtn.enabled = (false);
                cmtBtn.state = UIButtonColor.State.Disabled;
                timer += Time.deltaTime;
                displayText.text = Mathf.CeilToInt(timer).ToString();
                return;

            case State.Update:
            case State.Creating:
                cmtBtn.enabled = (false);
                cmtBtn.state = UIButtonColor.State.Disabled;
                break;
        }
        // PingPong runs 0→2→0 over 4 seconds, and Lerp clamps t to 1, so the text fades in over
        // one second, stays fully red for two, then fades out.
        float t = Mathf.PingPong(Time.time, 2F);
        displayText.color = Color.Lerp(blank, Color.red, t);
    }

    /// <summary>
    /// The button is enabled only when the check toggle is on and the trimmed title is non-empty.
    /// It is switched to Normal only from Disabled, so hover or pressed states are not overwritten
    /// each frame.
    /// </summary>
    public void Show()
    {
        if (isCheck && !string.IsNullOrEmpty(inputField.value.Trim()))
        {
            if (cmtBtn.state == UIButtonColor.State.Disabled)
            {
                cmtBtn.enabled = (true);
                cmtBtn.state = UIButtonColor.State.Normal;
            }
        }
        else
        {
            cmtBtn.enabled = (false);
            cmtBtn.state = UIButtonColor.State.Disabled;
        }
    }

    private const string defaultDesc = "这个家伙很懒，什么都没有写";

    private State state;
}
