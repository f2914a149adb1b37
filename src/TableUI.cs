using UnityEngine;

public class TableUI : MonoBehaviour {

	//Public Elements
	public ServerConnector _connector;
	public TableCardHolder[] _tableCardsObjects;
	public GameObject[] _nameTagsObjects;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Pushes all four piles every frame. TableCardHolder.SetCards skips unchanged input, so
		// nothing is rebuilt unless a pile changes. Needs four holders and four connector entries.
		for (int i = 0; i < 4; i++) {
			if(_connector.tableCards[i] == null){
				_tableCardsObjects[i].SetCards(null);
			} else{
				_tableCardsObjects[i].SetCards(_connector.tableCards[i].ToArray());
			}
		}

	}
}
