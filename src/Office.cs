/*
 * Office screen that opens the phone on "TakePhone" and remembers the last clip sent through
 * "PlayLoop". When re-enabled, it replays that clip at volume 0.5 with duration 1; with no clip
 * remembered, it starts the default BGM order instead.
 */
using UnityEngine;

public class Office : GamePanelBase
{
    public Transform stage;
    public PhoneSimulator phone;

    public UIButton button;

    AudioClip clip;

    //打开时新增监听事件
    public override void AddEvent()
    {
        Messager.AddListener("TakePhone", TakePhone);
        Messager.AddListener<float, float, AudioClip>("PlayLoop", SetClip);
        // Skipping is switched off while this screen is open.
        Global.skipable = false;
    }
    //关闭时取消监听事件
    public override void DelEvent()
    {
        Messager.RemoveListener("TakePhone", TakePhone);
        Messager.RemoveListener<float, float, AudioClip>("PlayLoop", SetClip);
    }
    void TakePhone()
    {
        phone.Show();
    }
    private void OnEnable()
    {
        if(clip != null)
        {
            Messager.Broadcast("PlayLoop", 0.5f, 1f, clip);
            return;
        }
        OrderBGM item = new OrderBGM("【BGM：piano-reggaeton|60|2】");
        StartCoroutine(item.Resume());
    }
    private void OnDisable()
    {
        // The phone closes whenever the office is left.
        phone.gameObject.SetActive(false);
    }

    void SetClip(float volume,float duration,AudioClip clip)
    {
        this.clip = clip;
    }
    

    


}
