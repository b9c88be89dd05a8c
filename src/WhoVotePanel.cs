/*
 * Each time it is enabled, it fills three labels from GamePanelBase's support, fund and chaos
 * values, showing two as percentages and the fund in dollars.
 */
using UnityEngine;

public class WhoVotePanel : MonoBehaviour
{
    public UILabel label_app;
    public UILabel label_fund;
    public UILabel label_chaos;

    private void OnEnable()
    {
        label_app.text = Director.PercentFormat("{0}% {1}", GamePanelBase.Support, "Approval Rate");
        label_fund.text = "$" + GamePanelBase.Fund.ToString("0,000,000");
        label_chaos.text = Director.PercentFormat("{0}% {1}", GamePanelBase.Chaos, "Chaos");
    }
}
