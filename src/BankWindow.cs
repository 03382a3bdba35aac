/*
 * Refreshes the bank window each time it is shown. It fills in the description, adding the deposit
 * value, and shows either the withdraw purchase button or a not-enough-gold notice depending on
 * the minimum bank value. After a withdraw purchase it refreshes and then replaces the description
 * with the withdraw text. Each text change is followed by a TextChanged message to any receiver on
 * the text object.
 */
using UnityEngine;

public class BankWindow : MonoBehaviour
{
    public IAP_click_Purchase withdrawPurchase;
    public TextMesh premiumBankDescription;
    public GameObject infoNotEnoughGold;
    
    private void Awake()
    {
        // Set in Awake, which runs before the first OnEnable refresh.
        withdrawPurchase.priceTextFormat = "tIAPPriceFormat";
    }

    private void OnEnable()
    {
        UpdateItems();
    }

    private void UpdateItems()
    {
        premiumBankDescription.text = Trl.Get("tBank_D");
        if (Premium.GetBankValue() > 0)
        {
            // The deposit line is added only when the value is positive, so an empty bank shows
            // just the base text.
            premiumBankDescription.text += "\n" + Trl.GetFormat("tBank_DepositsValue", Premium.GetBankValue().ToString());
        }
        
        // Hide the purchase button if the player does not have enough gold
        if (Premium.GetBankValue() < Premium.minimumBankValueToPurchaseWithdraw)
        {
            withdrawPurchase.gameObject.SetActive(false);
            infoNotEnoughGold.SetActive(true);
        }
        else
        {
            withdrawPurchase.gameObject.SetActive(true);
            infoNotEnoughGold.SetActive(false);
        }
        
        premiumBankDescription.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
    }
    
    private void OnPurchasedBankWithdraw(IAP_click_Purchase purchase)
    {        
        // UpdateItems runs first and its description and notice are then overridden, so this order
        // must stay.
        UpdateItems();
        premiumBankDescription.text = Trl.Get("tBank_withdraw");
        premiumBankDescription.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
        infoNotEnoughGold.SetActive(false);
    }
}
