/*
 * Loads and holds the story content for one language. This covers every script under dirp, with
 * its tags and variable names, plus questions with their responses and the twitter entries read
 * from CSV tables in the language folder. LoadData runs the story, question and twitter loaders in
 * that order. Start plays a script by title, and if the directory scan did not load it, it loads
 * the script from the language folder first. Either way, it runs the script from its first order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class StoryData
{
    /// <summary>
    /// language names the subfolder under Story used for the tables and for scripts that Start
    /// loads.
    /// </summary>
    public string language = "简体中文";
    public Dictionary<string, TextScript> stories = new Dictionary<string, TextScript>();
    public List<Question> questions;
    public List<Twitter> twitters;
    public TagDic tagDic;
    /// <summary>
    /// dirp is the root scanned by LoadStory; unlike the tables, it does not depend on language.
    /// </summary>
    public string dirp;
    public List<string> varList;

    public void LoadData()
    {
        LoadStory();
        LoadQuestion();
        LoadTwitter();
    }

    void LoadStory()
    {
        stories = new Dictionary<string, TextScript>();
        tagDic = new TagDic();
        varList = new List<string>();
        ErgodicStory(dirp, script =>
        {
            // Each script is parsed, then its tags and variables are indexed, then it is stored
            // under its file name, extension included. A later file with the same name replaces an
            // earlier one.
            script.updateOrders();
            UpdateTags(script);
            stories[script.title] = script;
        });
        Debug.Log("剧本已全部更新");
    }

    void LoadQuestion()
    {
        questions = new List<Question>();
        foreach (var item in Tools.LoadTable($"{Application.streamingAssetsPath}/Story/{language}/question.csv"))
        {
            Question questionData = new Question
            {
                ID = item["ID"],
                Type = item["Type"],
                Topic = item["Topic"].Replace('/', ','),
            };
            questions.Add(questionData);
        }

        foreach (var res in Tools.LoadTable($"{Application.streamingAssetsPath}/Story/{language}/response.csv"))
        {
            Response response = new Response
            {
                ID = res["ID"],
                QustionID = res["QuestionID"],
                Topic = res["Topic"].Replace('/', ','),
                Chaos = Tools.ToInt(res["Chaos"]),
                Fund = Tools.ToInt(res["Fund"]),
                Rage = Tools.ToInt(res["Rage"]),
                Support = Tools.ToInt(res["Support"]),
                NegtiveAspect = res["NegtiveAspect"].Replace('/', ','),
                PositiveFeedback = res["PositiveFeedback"].Replace('/', ',')
            };
            // response.csv is read after question.csv, so each response can attach to the question
            // whose ID matches its QuestionID.
            questions.Find(q => q.ID == response.QustionID).Add(response);
        }
        Debug.Log("题目已全部更新");
    }

    void LoadTwitter()
    {
        var path = $"{Application.streamingAssetsPath}/Story/{language}/Twitter.csv";
        twitters = new List<Twitter>();
        foreach (var item in Tools.LoadTable(path))
        {
            Twitter twitter = new Twitter
            {
                ID = item["ID"],
                comment = item["comment"].Replace('/', ','),
                News = item["News"].Replace('/', ','),
                day = int.Parse(item["day"]),
                QuestionID = item["QuestionID"],
                achievement = item["Achievement"],
                maxComment = Tools.ToInt(item["maxComment"]),
                maxSupport = Tools.ToInt(item["maxSupport"]),
                maxThumbsUp = Tools.ToInt(item["maxThumbsUp"]),
                maxTransmit = Tools.ToInt(item["maxTransmit"]),
                minComment = Tools.ToInt(item["minComment"]),
                minSupport = Tools.ToInt(item["minSupport"]),
                minThumbsUp = Tools.ToInt(item["minThumbsUp"]),
                minTransmit = Tools.ToInt(item["minTransmit"]),
            };

            // Keeps twitters sorted by day, highest first, and places equal days in file order.
            // For example, days [5,3] plus 4 inserts at index 1 to give [5,4,3]; adding another 5
            // then gives [5,5,4,3].
            var index = twitters.FindIndex(t => twitter.day > t.day);
            if (index >= 0)
                twitters.Insert(index, twitter);
            else
                twitters.Add(twitter);
        }
        Debug.Log("推特已全部更新");
    }

    /// <summary>
    /// Records each tag as the pair of its order index and script title, which GotoTag later jumps
    /// to. A tag that appears again overwrites the earlier entry. varList gains each variable name
    /// once, in the order first seen.
    /// </summary>
    public void UpdateTags(TextScript script)
    {
        for (int i = 0; i < script.Order.Count; i++)
        {
            if (script.Order[i].type == Line.Tag)
            {
                OrderTag orderTag = script.Order[i] as OrderTag;
                tagDic[orderTag.tag] = new Process
                {
                    index = i,
                    title = script.title
                };
            }

            if (script.Order[i].type == Line.Var)
            {
                var varName = (script.Order[i] as OrderVar).varName;
                if (!varList.Contains(varName))
                    varList.Add(varName);
            }
        }
    }

    public void ErgodicStory(string dirp, Action<TextScript> todo)
    {
        DirectoryInfo directory = new DirectoryInfo(dirp);
        FileSystemInfo[] files = directory.GetFileSystemInfos();
        for (int i = 0; i < files.Length; i++)
        {
            if (files[i] is FileInfo)
            {
                if (Path.GetExtension(files[i].FullName) == TextScript.extention)
                {
                    TextScript script = new TextScript { title = files[i].Name };
                    script.fileName = files[i].FullName;
                    todo(script);
                }
            }
            else
            {
                ErgodicStory(files[i].FullName + "/", todo);
            }
        }
    }

    public IEnumerator Start(string fileName, string subpath = "")
    {
        TextScript script = null;
        // A script that is already loaded is reused. Otherwise it is parsed and registered the
        // same way LoadStory does it, and if the file is missing nothing runs.
        if (stories.ContainsKey(fileName))
        {
            script = stories[fileName];
        }
        else
        {
            var path = string.Format("{0}/Story/{1}/{2}", Application.streamingAssetsPath, language, fileName);
            if (File.Exists(path))
            {
                script = new TextScript { title = fileName, fileName = path };
                script.updateOrders();
                stories[fileName] = script;
                UpdateTags(script);
            }
        }

        if (script != null)
        {
            // skipable is copied from Global each time a script starts.
            script.skipable = Global.skipable;
            yield return script.mRun(0);
        }
    }
}
