/// <summary>
/// One row of response.csv: an answer to a question and how it changes the figures.
/// </summary>
public class Response
{
    public string ID;
    public string QustionID;
    public string Topic;
    public int Chaos;
    public int Fund;
    public int Rage;
    public int Support;
    public string NegtiveAspect;
    public string PositiveFeedback;
}
