/*
 * Fills its toggled panel set from the game database's CG data on init, clears the selection on
 * each open, and broadcasts "OpenBackWindow" on right click when the pointer is not over UI.
 */
using UnityEngine;

public class CGWindow : UIWindow
{
    public ToggledPanels cgSet;

    protected override void Init()
    {
        cgSet.Init(ScriptableSingleton<GameDataBase>.Instance.CG);
    }

    public override void Open()
    {
        base.Open();
        cgSet.Set(null);
    }

    private void Update()
    {
        if (UICamera.isOverUI) { return; }

        if (Input.GetMouseButtonDown(1))
        {
            Messager.Broadcast("OpenBackWindow");
        }
    }
}
