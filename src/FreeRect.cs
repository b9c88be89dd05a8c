/*
 * Moves or places this object's UIRect from comma-separated numbers, accepting both ',' and '，'.
 * The work goes through a lazily created PositionInfo (a RectInfo over the UIRect). Move animates,
 * and Set stops any running move and applies position and scale at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class FreeRect : MonoBehaviour
{
	/// <summary>
	/// RectInfo wrapper whose alpha reads and writes the UIRect's own alpha.
	/// </summary>
	public class PositionInfo : RectInfo<UIRect>
	{
		public PositionInfo(UIRect mono) : base(mono) { }
		public override float alpha { get => mono.alpha; set => mono.alpha = value; }
	}
	PositionInfo positionInfo;

	/// <summary>
	/// Created on first use, so the UIRect must already be on this object by then.
	/// </summary>
	public PositionInfo Position { get {
			if(positionInfo == null)
			{
				positionInfo = new PositionInfo(GetComponent<UIRect>());
			}
			return positionInfo;
		} }

	/// <summary>
	/// Every item goes through float.Parse, so a non-numeric item throws before any move starts.
	/// The item count is not checked here.
	/// </summary>
	public void Move(string args)
	{
		StopAllCoroutines();
		var strs = args.Split(new char[]{',', '，'});
		var floats = new List<float>();
		foreach (var arg in strs)
		{
			floats.Add(float.Parse(arg));
		}
		Position.Move(floats.ToArray());
	}

	public void Move(params float[] array)
	{
		Position.Move(array);
	}

	/// <summary>
	/// Null, empty or fewer than three items are ignored. Extra items are parsed but only x, y and
	/// scale are used: "10,20，1.5" gives position (10, 20, 0) and scale 1.5.
	/// </summary>
	public void Set(string args)
	{
		if (string.IsNullOrEmpty(args))
		{
			return;
		}
		var strs = args.Split(new char[] { ',', '，' });
		if (strs.Length < 3)
		{
			return;
		}
		// The move runs on the UIRect, so it is stopped there.
		if (Position.coroutine != null)
		{
			Position.mono.StopCoroutine(Position.coroutine);
		}
		var floats = new List<float>();
		foreach (var arg in strs)
		{
			floats.Add(float.Parse(arg));
		}
		Position.localPosition = new Vector3(floats[0], floats[1]);
		Position.scale = floats[2];
	}

}
