using UnityEngine;

/// <summary>
/// A right-hand panel that slides in and out.
/// </summary>
public abstract class RightPanel : MonoBehaviour
{
	protected Animator myAnim;

	public abstract void SetShow(bool show);
}
