/*
 * Empty MonoBehaviour that only imports the Facebook SDK namespace.
 */
using UnityEngine;
using Facebook.Unity;

public class LoginPageScript : MonoBehaviour {

}
