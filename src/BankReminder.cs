/*
 * Shows a reminder to withdraw the premium bank at most once per nation per run. It waits until
 * the screen fade, message boxes and base windows are out of the way. It only proceeds when in-app
 * purchases are enabled and the tutorial is finished.
 */
using System.Collections;
using UnityEngine;

public class BankReminder : MonoBehaviour {

    public void Start() {
        StartCoroutine(StartYielded());
    }

    public IEnumerator StartYielded() {

        if (Platform.useIAP == false) {
            yield break;
        }

        if (Tutorial.IsFinished() == false) {
            yield break;
        }

        while (Fade.IsFadingIn()) {
            yield return null;
        }

        yield return new WaitForSeconds(1.5f);

        while (MessageBox.IsOpen() || BaseMenu.IsOpenedAnyBaseWindow()) {
            yield return null;
        }

        // Bit n of the mask marks nation n as already reminded; for example, nation 2 tests and
        // then sets the value 4.
        if ((shownWithdrawReminder & (1 << Player.GetNation())) == 0 && Premium.GetBankValue() > Premium.bankValueToPurchaseWithdrawReminder) {
            shownWithdrawReminder |= 1 << Player.GetNation();

            MessageBox.Show(Trl.GetFormat("tBank_withdraw_remind", Premium.GetBankValue().ToString()));
        }
    }

    /// <summary>
    /// Static, so it is shared by every BankReminder and lasts for the whole run.
    /// </summary>
    static int shownWithdrawReminder = 0;
}
