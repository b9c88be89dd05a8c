/*
 * Pages a list of arguments across a fixed set of item panels, with one toggle per page. Init
 * shows as many toggles as there are pages and hooks each one to Set. UpdateList hides the items,
 * takes the page from the first toggle that is on, and loads that page's arguments into the items
 * one after another.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ToggledPanels : UIItem
{
    [SerializeField] private List<UIItem> items;
    [SerializeField] private UIToggle[] toggles;

    IList argList;

    int page;


    public override void Init(object args)
    {
        // A null argument hides every toggle and every item.
        if (args == null)
        {
            foreach (var tog in toggles)
                tog.gameObject.SetActive(false);
            foreach (var item in items)
                item.gameObject.SetActive(false);
            return;
        }

        argList = args as IList;
        // Rounds up: 7 arguments over 3 items give 6 / 3 + 1 = 3 pages.
        int pageCount = (argList.Count - 1) / items.Count + 1;
        for (int i = 0; i < toggles.Length; i++)
        {
            if (i < pageCount)
            {
                toggles[i].gameObject.SetActive(true);
                EventDelegate.Add(toggles[i].onChange, () => { Set(null); });
            }
            else
                toggles[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < items.Count; i++)
        {
            items[i].Init(null);
        }
    }

    public override void Set(object args)
    {
        if (gameObject.activeInHierarchy)
            StartCoroutine(UpdateList());
    }

    IEnumerator UpdateList()
    {
        foreach (var item in items)
            item.gameObject.SetActive(false);

        // Waits until Init has supplied a list.
        yield return new WaitWhile(() => argList == null);

        // The page is the first toggle that is on; none is on while a grouped toggle turns off.
        page = Array.FindIndex(toggles, x => x.value);
        if (page < 0) yield break;
        int count = items.Count;
        for (int i = 0; i < count; i++)
        {
            int index = page * count + i;

            if (index < argList.Count)
                yield return items[i].Load(argList[index]);
        }
    }
}
