using System.Collections.Generic;

/// <summary>
/// One row of question.csv with the responses that answer it.
/// </summary>
public class Question
{
    public string ID;
    public string Type;
    public string Topic;
    public List<Response> responses = new List<Response>();

    public void Add(Response response)
    {
        responses.Add(response);
    }
}
