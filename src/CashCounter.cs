/*
 * Keeps a text mesh in sync with one currency of the player. Update polls Player.GetCash each
 * frame and redraws only when the value differs from the last one drawn.
 */
using UnityEngine;

public class CashCounter : MonoBehaviour
{
    public eCash type;
    private int cash;
    // Use this for initialization
    public void Start()
    {
        this.Print();
    }

    // Update is called once per frame
    public void Update()
    {
        if (cash != Player.GetCash(type)) {
            Print();
        }
    }

    public void Print()
    {
        cash = Player.GetCash(type);
        GetComponent<TextMesh>().text = GetFormattedValue(cash);
        if (gameObject.activeInHierarchy)
        {
            // Sends TextChanged only while the object is active in the hierarchy. No receiver is
            // required.
            gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
        }
    }

    public static string GetFormattedValue(int val)
    {
        // Values above 9999 are shown in thousands with one decimal plus the localized suffix, so
        // 15000 becomes "15.0" followed by the suffix. 9999 is shown as is.
        if (val > 9999) {
            return (val / 1000f).ToString("0.0") + Trl.Get("tResourceValueSuffix_kilo");
        }
        return string.Empty + val;
    }
}
