/*
 * Keeps a compact list of serialized orders that can rebuild the current scene. RecordOrder stores
 * each order as a string, and a new order replaces the older ones it supersedes. ResumeAsync turns
 * each string back into an order through Order.Factory and runs its Resume, in recorded order and
 * one frame apart. Order types not listed in the switch are not kept.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct SceneDataSet
{
    public Daytime now;
    public string date;
    public int minute;
    public int hour;
    public List<string> orders;

    public void RecordOrder<T>(T order) where T : Order
    {
        if (orders == null) orders = new List<string>();

        switch (order.type)
        {
            case Line.ShiftStage:
                // A stage shift clears the list but keeps the first music order. For example,
                // [Music, Image, Move] followed by a ShiftStage gives [Music, ShiftStage].
                var music = orders.Find(x => Order.Factory(x).type == Line.Music);
                orders.Clear();
                if (music != null) orders.Add(music);
                orders.Add(order.ToString());
                break;
            case Line.Music:
                // Only the latest music order is kept.
                orders.RemoveAll(x => Order.Factory(x).type == Line.Music);
                orders.Add(order.ToString());
                break;
            case Line.Date:
                OrderDate dateOrder = order as OrderDate;
                // The date field changes only when the order has at least four numbers; the order
                // is recorded either way.
                if (dateOrder.Int.Length >= 4) this.date = dateOrder.ToString();
                orders.Add(order.ToString());
                break;
            case Line.Image:
                OrderImage imageOrder = order as OrderImage;
                // A new image removes every earlier image at the same depth, so each depth holds
                // at most one.
                orders.RemoveAll(x =>
                {
                    var o = Order.Factory(x);
                    if (o.type == Line.Image && ((OrderImage)o).depth == imageOrder.depth) return true;
                    return false;
                });
                orders.Add(order.ToString());
                break;

            case Line.Daytime:
            case Line.ActorSet:
            case Line.Move:
            case Line.Cover:
            case Line.Camara:
            case Line.QQ:
            case Line.Message:
                orders.Add(order.ToString());
                break;

            default:
                break;
        }
    }

    public IEnumerator ResumeAsync()
    {
        if (orders == null) yield break;
        foreach (var item in orders)
        {
            // Each stored string is parsed again here, because only the text form is kept.
            var order = Order.Factory(item);
            yield return order.Resume();
            yield return null;
        }
    }
}
