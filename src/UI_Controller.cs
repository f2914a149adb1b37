using UnityEngine;

public class UI_Controller : MonoBehaviour {

    public GameLayerScript _GameLayer;
    public float _Timer = 0.1f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void StartGameLayer()
    {
        _GameLayer.CallInGameLayer();
    }

    public void ResetGameLayer()
    {
        _GameLayer.HideInGameLayer();        
    }
}
