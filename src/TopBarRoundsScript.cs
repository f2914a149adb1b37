using UnityEngine;

public class TopBarRoundsScript : MonoBehaviour {
	public TextMesh _numberMesh;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Shows the number as given, with no range check.
	/// </summary>
	public void SetRounds(int rounds)
	{
		_numberMesh.text = rounds.ToString();
	}
}
