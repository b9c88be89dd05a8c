/*
 * Builds one pooled NetHardPrefab row for each file in the install folder's NetHard directory,
 * skipping .meta and .mp3 files. Each row shows the file name without its extension, then loads
 * the clip (one file at a time) to fill in its duration and stored clip. The grid is repositioned
 * after every row, so rows appear as they load.
 */
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// 网配音乐动态生成
/// </summary>
public class NetHardPanel : MonoBehaviour
{
    public NetHardPrefab prefab;
    public UIGrid grid;

    private IEnumerator Start()
    {
        string dirp = Global.InstallPath + "/NetHard/";
        DirectoryInfo directory = new DirectoryInfo(dirp);//路径
        FileSystemInfo[] files = directory.GetFileSystemInfos();
        var show = false;
        foreach (FileSystemInfo file in files)
        {
            file.FullName.Replace('\\', '/');
            if (file is FileInfo)
            {
                NetHardPrefab item;
                string extension = Path.GetExtension(file.FullName);
                if (extension == ".meta" || extension == ".mp3")
                {
                    continue;
                }
                // Strips the extension, so "theme.ogg" becomes "theme".
                string clipName = file.Name.Remove(file.Name.Length - extension.Length);
                item = PoolManager.Create(prefab, grid.transform);
                item.shadowObj.SetActive(show);
                item.label2.text = clipName;
                yield return Tools.LoadClip(clipName, dirp, clip =>
                {
                    item.label3.text = Tools.ToTime(Mathf.FloorToInt(clip.length));
                    item.clip = clip;
                });
                // Alternates the shadow, so the first row has it hidden, the second shown, and so
                // on.
                show = !show;
                grid.Reposition();
            }
        }
        yield return null;
    }
}
