/*
 * Fills a store item's label from product data each time it is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class IAPButton : MonoBehaviour {
	public Text _iapLongDesc;
	public GameObject _iapBuyButton;

	public string _iapId;
	public int _coinValue;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable() {
        // The label is shown and the button enabled only when the store and this product are
        // ready. "$$$" becomes the ISO currency code and "###" the localized price. The result is
        // written back into the label, so a later enable finds no tokens left.
        if(StoreManager.Instance.IsReady() && StoreManager.Instance.IsProductReady(_iapId)) {
			Debug.Log("iap available " + _iapId);
            _iapLongDesc.enabled = true;
			_iapBuyButton.SetActive(true);

            Product product = StoreManager.Instance.GetProduct(_iapId);
            string buyMessage = _iapLongDesc.text.Replace("$$$", product.metadata.isoCurrencyCode);
            buyMessage = buyMessage.Replace("###", product.metadata.localizedPrice.ToString());
            _iapLongDesc.text = buyMessage;
        }
		else {
			Debug.Log("iap unavailable " + _iapId);
			_iapLongDesc.enabled = false;
			_iapBuyButton.SetActive(false);
		}
	}

	void OnDisable() {


    }
}
