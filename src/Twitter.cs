/// <summary>
/// One row of Twitter.csv: a post, its news headline and the ranges of its reactions.
/// </summary>
public class Twitter
{
    public string ID;
    public string comment;
    public string News;
    public int day;
    public string QuestionID;
    public string achievement;
    public int maxComment;
    public int maxSupport;
    public int maxThumbsUp;
    public int maxTransmit;
    public int minComment;
    public int minSupport;
    public int minThumbsUp;
    public int minTransmit;
}
