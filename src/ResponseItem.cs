/*
 * Base class for UI items that display one Response; OptionItem implements it.
 */
using UnityEngine;

public abstract class ResponseItem : MonoBehaviour {

	public abstract void Set(Response response);
	
}
