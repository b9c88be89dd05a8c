using System.Collections;
using UnityEngine;

/// <summary>
/// Declares a player variable: "[Var:name]" makes it with 0 and keeps a value it already has;
/// "[Var:name=expression]" sets it to the expression's value.
/// </summary>
public class OrderVar : Order
{
    public override Line type => Line.Var;

    public string varName;

    /// <summary>
    /// The expression after '=', or null for a bare name.
    /// </summary>
    private string value;

    public OrderVar(string fullLine) : base(fullLine)
    {
        string[] strs = Order.Body(fullLine).Split(new char[] { '=' }, 2);
        varName = strs[0].Trim();
        if (strs.Length > 1)
            value = strs[1].Trim();
    }

    public override IEnumerator Excute(TextScript script)
    {
        yield return base.Excute(script);

        if (value == null)
            Singleton<DataManager>.Instance.PlayerData.var.Add(varName);
        else
        {
            int v = Singleton<DataManager>.Instance.PlayerData.var.Math(value);
            Singleton<DataManager>.Instance.PlayerData.var.Update(varName, v);
        }
    }

    public override string ToString()
    {
        return value == null ? $"[Var:{varName}]" : $"[Var:{varName}={value}]";
    }
}
