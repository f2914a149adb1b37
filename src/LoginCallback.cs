/*
 * Hook called after a successful login; the base version does nothing.
 */
using UnityEngine;

public class LoginCallback : MonoBehaviour {
	
	public virtual void LoginSuccessful() {
		
	}
}
