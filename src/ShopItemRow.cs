/*
 * Fills one shop row with either a points-priced power-up or a real-money point pack, and points
 * the row's buy button at whichever it shows. Each setter sets the visibility of the shared parts,
 * so a row can switch kinds. The item setter clears the pack reference and the pack setter clears
 * the item, and BuyButton uses these references to decide what a tap buys.
 */
using UnityEngine;
using SmartLocalization;

public class ShopItemRow : MonoBehaviour {

	public TextMesh _nameMesh;
	public TextMesh _descriptionMesh;
	public TextMesh _priceMesh;
	public TextMesh _qtyMesh;
	
	public SpriteRenderer _image;
	public GameObject _coinImage;

	public BuyButton _buyButton;

	public TextMesh _currencyText;

	public GameObject _loadingMesh;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetShopItem( PregameItemObject item ){
		_nameMesh.GetComponent<AlrilioLocalizeTextMesh>().UpdateLocalizedKey(item.nameKey);
		_descriptionMesh.GetComponent<AlrilioLocalizeTextMesh>().UpdateLocalizedKey(item.descriptionKey);
		_image.sprite = item.sprite;
		_image.gameObject.SetActive (true);
		_coinImage.SetActive (false);
		_priceMesh.gameObject.SetActive (true);
		_priceMesh.text = item.pointsCost.ToString ();
		// Points prices use RGB 255,191,0, written on a 0–255 scale and divided down to Color's
		// 0–1 range.
		_priceMesh.color =  new Color( 255.0f/255.0f, 191.0f/255.0f, 0.0f/255.0f );
		_currencyText.gameObject.SetActive (true);
		_currencyText.text = "Points";

		_buyButton.gameObject.SetActive (true);
		_buyButton._itemObj = item;
		_buyButton._currencyPack = null;
		_loadingMesh.SetActive (false);

	}

	public void SetCurrenyPack( CurrencyPack item ){
		_nameMesh.GetComponent<AlrilioLocalizeTextMesh>().UpdateLocalizedKey(item.nameKey);
		_descriptionMesh.GetComponent<AlrilioLocalizeTextMesh>().UpdateLocalizedKey(item.descriptionKey);
		_image.gameObject.SetActive (false);
		_coinImage.SetActive (true);
		// Pack prices use RGB 0,144,7 on the same 0–255 scale.
		_priceMesh.color = new Color( 0.0f/255.0f, 144.0f/255.0f, 7.0f/255.0f );

		// A placeholder pack hides the price, the currency and the buy button and shows the
		// loading indicator, so the row can't be bought until store listings replace it.
		if (item.placeHolder) {
			_priceMesh.gameObject.SetActive (false);
			_currencyText.gameObject.SetActive (false);
			_buyButton.gameObject.SetActive (false);
			_loadingMesh.SetActive(true);
		}
		else {
			_priceMesh.gameObject.SetActive (true);
			_priceMesh.text = item.formattedPrice;
			_currencyText.gameObject.SetActive (true);
			_currencyText.text = item.currency;
			
			_buyButton.gameObject.SetActive (true);
			_buyButton._itemObj = null;
			_buyButton._currencyPack = item;
			_loadingMesh.SetActive (false);
		}
	}
}
