/*
 * Base component that receives the index of the chosen alert button.
 */
using UnityEngine;

public abstract class AlertItemCallback : MonoBehaviour {

	public abstract void AlertCallback(int index);
}
