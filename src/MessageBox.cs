using UnityEngine;

/// <summary>
/// The message box of the base and the mission: one at a time, built on first use in the current
/// scene. It shows its text on its TextMesh and waits for the player: its button MessageBoxYes
/// answers yes (or OK), MessageBoxNo answers no. Callers wait while IsOpen and then read yes. The
/// mechanic's boxes show the mechanic beside the text; a gold box offers the gold shop on yes.
/// </summary>
public class MessageBox : MonoBehaviour {
	public static bool yes;

	static MessageBox instance;

	public GameObject mechanic;
	public GameObject buttonNo;

	bool goldInApp;

	static void Open(string text, bool yesNo, bool showMechanic, bool gold) {
		if (instance == null) {
			GameObject go = new GameObject("MessageBox");
			go.AddComponent<TextMesh>();
			go.AddComponent<MeshRenderer>();
			instance = go.AddComponent<MessageBox>();
			instance.mechanic = new GameObject("MessageBoxMechanic");
			instance.mechanic.transform.parent = go.transform;
			Button(go, "MessageBoxYes", "OnYes");
			instance.buttonNo = Button(go, "MessageBoxNo", "OnNo");
		}
		yes = false;
		instance.goldInApp = gold && Platform.useIAP;
		instance.GetComponent<TextMesh>().text = text;
		instance.mechanic.SetActive(showMechanic);
		instance.buttonNo.SetActive(yesNo || instance.goldInApp);
		instance.gameObject.SetActive(true);
	}

	static GameObject Button(GameObject box, string name, string function) {
		GameObject b = new GameObject(name);
		b.transform.parent = box.transform;
		MUI_click_CallFunction_String click = b.AddComponent<MUI_click_CallFunction_String>();
		click.target = box;
		click.functionName = function;
		return b;
	}

	public static void Show(string text) {
		Open(text, false, false, false);
	}

	public static void ShowYesNo(string text) {
		Open(text, true, false, false);
	}

	public static void ShowMechanic(string text) {
		Open(text, false, true, false);
	}

	public static void ShowMechanicYesNo(string text) {
		Open(text, true, true, false);
	}

	/// <summary>
	/// Not enough gold: where gold is sold in the app, yes opens the shop at its gold page.
	/// </summary>
	public static void ShowGoldInApp(string text) {
		Open(text, false, false, true);
	}

	public static bool IsOpen() {
		return instance != null && instance.gameObject.activeSelf;
	}

	void OnYes() {
		yes = true;
		gameObject.SetActive(false);
		if (goldInApp) {
			foreach (IAPShopWindow shop in Resources.FindObjectsOfTypeAll<IAPShopWindow>()) {
				shop.gameObject.SetActive(true);
				shop.SendMessage("OnSelectCategory", (int)IAPShopWindow.eCategory.goldAndPremium);
			}
		}
	}

	void OnNo() {
		yes = false;
		gameObject.SetActive(false);
	}
}
