using UnityEngine;

public class TopBarPointsScript : MonoBehaviour {
	int _currentPoints;
	public TextMesh _numberMesh;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// The stored total is kept, so a later AddPoints resumes from it. For example, set 10, hide,
	/// add 5 shows 15.
	/// </summary>
	public void HidePoint()
	{
		_numberMesh.text = "-";
	}
	
	public void SetPoints(int points)
	{
		_currentPoints = points;
		_numberMesh.text = points.ToString();
	}
	
	public void AddPoints(int points)
	{
		_currentPoints += points;
		_numberMesh.text = _currentPoints.ToString();
	}
	
}
