using UnityEngine;

public static partial class Player
{
    /// <summary>
    /// The save screen with three slots (button, picture, episode, chapter and date labels), its Back
    /// button, Save and Load buttons on the game window and a Load button on the title window.
    /// </summary>
    static partial void BuildSave()
    {
        var window = Window("SaveWindow");
        window.SetActive(false);
        var slots = window.AddComponent<SaveSlots>();
        slots.slots = new SavePrefab[3];
        for (int i = 0; i < slots.slots.Length; i++)
        {
            var n = i + 1;
            var slot = Button(window, "Slot" + n, null, null).gameObject.AddComponent<SavePrefab>();
            Child(slot.gameObject, "Picture" + n).AddComponent<UITexture>();
            slot.episode = Label(slot.gameObject, "Episode" + n, "");
            slot.chapter = Label(slot.gameObject, "Chapter" + n, "");
            slot.date = Label(slot.gameObject, "Date" + n, "");
            slots.slots[i] = slot;
        }
        Button(window, "Back", "Back", () => Messager.Broadcast("OpenBackWindow"));
        var game = UI.transform.Find("GameWindow").gameObject;
        // A loaded game drops the choice shown before.
        game.GetComponent<MsgListener>().list.Add(new MonoListener { gameEvent = "Reset", ev = Event(() => game.GetComponent<SetObjects>().SetActive("null")) });
        Button(game, "Save", "Save", SaveSlots.OpenSave);
        Button(game, "Load", "Load", SaveSlots.OpenLoad);
        Button(UI.transform.Find("TitleWindow").gameObject, "Load", "Load", SaveSlots.OpenLoad);
    }
}
