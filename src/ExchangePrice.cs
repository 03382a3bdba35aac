/*
 * On enable, writes an exchange-rate label for the chosen currency: "1:" plus the price for gold
 * or silver, "5:" plus the price for fuel; other values leave the text as it is.
 */
using UnityEngine;

public class ExchangePrice : MonoBehaviour {
	public eCash type;

	public void OnEnable () {
		TextMesh t = GetComponent<TextMesh>();
		if(type == eCash.gold) {
			t.text = "1:"+Player.GoldFuelPrice();
		}
		if(type == eCash.silver) {
			t.text = "1:"+Player.SilverPrice();
		}
		if(type == eCash.fuel) {
			t.text = "5:"+Player.FuelPrice();
		}
	}
}
