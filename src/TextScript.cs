/*
 * Holds one script's parsed orders and runs them as a coroutine. updateOrders fills Order from the
 * file through Order.Factory. mRun executes orders from a start index and records each one with
 * DataManager, while message listeners can end the run or skip it. Orders steer the flow by
 * changing index: SearchTarget finds labels inside this script, and GotoTag finds tags in any
 * script. Release removes every listener, returns control and broadcasts SkipText.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TextScript
{
    public List<Order> Order = new List<Order>();
    public const string extention = ".story";
    public string title, fileName;
    public static bool pause;
    /// <summary>
    /// False for scripts built from an order list. A non-main script only updates the saved process
    /// in GotoTag, and CloseCoroutine releases it at once.
    /// </summary>
    public bool mainRoutine = true;
    public bool closeCoroutine;
    public int index;
    public bool skipable;

    public TextScript() { }

    public TextScript(List<Order> orders)
    {
        mainRoutine = false;
        Order = orders;
    }

    public void clearOrders()
    {
        Order.Clear();
    }

    /// <summary>
    /// Reuses existing slots and appends the rest; orders past the file's new end are dropped.
    /// </summary>
    public void updateOrders()
    {
        int i = 0;
        Ergodic(item =>
        {
            Order order = global::Order.Factory(item);
            if (i < Order.Count) Order[i] = order;
            else Order.Add(order);
            i++;
        });
        // For example, with 8 old orders and 5 lines read, slots 0 to 4 are replaced and
        // RemoveRange(5, 3) drops the rest.
        Order.RemoveRange(i, Order.Count - i);
        Debug.Log($"读取<{fileName}>");
    }

    public void Ergodic(Action<string> todo)
    {
        if (System.IO.File.Exists(fileName))
        {
            foreach (var item in Tools.ReadFile(fileName))
                todo(item);
        }
        else Debug.LogError("找不到文件(" + fileName + ")");
    }

    public void SearchTarget(params string[] target)
    {
        if (index >= Order.Count) return;
        // The search starts after index. Each Logic order without a question mark opens a block,
        // and each END target closes one. A label matches only at depth 0. For example, after
        // Logic, ELSE, END, ELSE, the first ELSE is skipped because it is at depth 1, END returns
        // to depth 0, and the second ELSE matches.
        int depth = 0;
        for (int i = index + 1; i < Order.Count; i++)
        {
            if (Order[i].type == Line.Logic)
            {
                var s = (Order[i] as OrderLogic).line;
                // A Logic line with a half-width or full-width question mark does not open a
                // block.
                if (s.Contains("?") || s.Contains("？"))
                {
                    continue;
                }
                depth++;
            }
            if (Order[i].type == Line.Target)
            {
                string targetStr = (Order[i] as OrderTarget).target;
                if (depth <= 0)
                {
                    foreach (string label in target)
                        if (label == targetStr)
                        {
                            index = i;
                            return;
                        }
                }
                // END closes one nested block level after the label is compared; a nested ELSE
                // stays inside its block.
                if (targetStr == "END")
                    depth--;
            }
        }

        // If nothing matches, index is left as it was and an error is logged.
        Debug.LogError(string.Format("目标<{0}>没有找到", target));
    }

    public void GotoTag(string tag)
    {
        if (Singleton<DataManager>.Instance.storyData.tagDic.ContainsKey(tag))
        {
            Process process = Singleton<DataManager>.Instance.storyData.tagDic[tag];
            // A known tag becomes the player's saved process. A main routine also moves index to
            // it. If the tag lies in another script, this run is released and PlayStory is
            // broadcast.
            Singleton<DataManager>.Instance.PlayerData.process = process;
            if (mainRoutine)
            {
                // mRun records the order at this index and then increments, so the run continues
                // with the order after the tag.
                index = process.index;
                if (process.title != title)
                {
                    Release();
                    Messager.Broadcast("PlayStory");
                }
            }
        }
        else SearchTarget(tag);
    }

    public System.Collections.IEnumerator mRun(int i)
    {
        // An empty script returns at once without registering any listeners.
        if (Order.Count <= 0) yield break;
        yield return null;
        closeCoroutine = false;
        Messager.AddListener("PlayStory", Release);
        Messager.AddListener("返回标题画面", Release);
        Messager.AddListener("CloseCoroutine", CloseCoroutine);
        if (skipable) Messager.AddListener("SkipStory", SkipStory);
        index = i;
        do
        {
            // An order may change index while it executes, so the bounds are checked again before
            // recording. For example, SkipStory pushes index past the end, which stops the loop.
            yield return Order[index].Excute(this);
            if (index >= Order.Count) break;
            Singleton<DataManager>.Instance.Record(Order[index]);
            yield return null;
            index++;
        } while (index < Order.Count);

        Release();
    }

    void SkipStory()
    {
        // Moves index beyond the end so that the loop ends after the current order. The listener
        // is removed even when Global.skipable is false.
        if (Global.skipable)
            index += Order.Count;
        Messager.RemoveListener("SkipStory", SkipStory);
    }

    public void CloseCoroutine()
    {
        closeCoroutine = true;
        // A main routine only sets the flag; a sub-routine is released at once.
        if (!mainRoutine) Release();
    }

    void Release()
    {
        Messager.RemoveListener("PlayStory", Release);
        Messager.RemoveListener("返回标题画面", Release);
        Messager.RemoveListener("CloseCoroutine", CloseCoroutine);
        Messager.RemoveListener("SkipStory", SkipStory);
        Global.control = true;
        Messager.Broadcast("SkipText", "topText");
    }
}
