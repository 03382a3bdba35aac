/*
 * Shows a menu button that hides itself until the tutorial reaches a required step, and for the
 * daily challenge type while that mode is inactive. Otherwise it fills its label with a translated
 * title plus a percentage, bank value or premium time, and sets a bar's alpha to the daily
 * challenge progress. Start waits for Player initialization, polling once per frame if needed.
 * After one successful refresh, each re-enable refreshes again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseButton : MonoBehaviour 
{
   public enum eButtonType
   {
      achievements,
      dailyChallange,
      bank,
      premiumMode
   }

   public eTutorial requiredTutorial;
   public eButtonType buttonType;
   public TextMesh label;
   public Renderer progressBar;   //---shader "Sprites/PercentageBar", controls parameter "_Color.a"

   /// <summary>
   /// Set only after a refresh passes the hide checks, so OnEnable never refreshes before Start's
   /// first refresh.
   /// </summary>
   private bool updated = false;

   void Start () 
   {
      if (Player.IsInitialized ())
         UpdateButton ();
      else
         StartCoroutine (UpdateButtonYielded ());    //--- because without this e.g. Tutorial.GetStep() < (int)requiredTutorial ended undefibed behavior bug
   }

   void OnEnable () 
   {
      if (updated)
         UpdateButton ();
   }

   IEnumerator UpdateButtonYielded ()
   {
      while (!Player.IsInitialized ())
         yield return null;

      UpdateButton ();
   }

   void UpdateButton ()
   {
      if (Tutorial.GetStep () < (int)requiredTutorial)
      {
         gameObject.SetActive (false);
         return;
      }
      else if (buttonType == eButtonType.dailyChallange && !Premium.IsActiveDC ())
      {
         gameObject.SetActive (false);
         return;
      }

      updated = true;

      // Stays 0 for every type but the daily challenge, so other buttons' bars get alpha 0.
      float barProgress = 0;

      string text = string.Empty;

      switch (buttonType)
      {
         case eButtonType.dailyChallange:
            if (Premium.IsActiveDC ())
               barProgress = Premium.GetDCProgress ();
            break;
      }

      if (label.gameObject.activeSelf)
      {
         switch (buttonType)
         {
            case eButtonType.achievements:
            // The int cast truncates, e.g. progress 0.456 gives 45.
            text = Trl.Get ("tAchievements") + "\n" + (int)(Achievements.GetTotalProgressF () * 100) + "%";
            break;

            case eButtonType.dailyChallange:
            text = Trl.Get ("tDailyChallenge") + "\n" + (int)(barProgress * 100) + "%";
            break;

            case eButtonType.bank:
            text = Trl.Get ("tBank") + "\n" + Trl.GetFormat ("tBankButtonValue", Premium.GetBankValue ().ToString ());
            break;

            case eButtonType.premiumMode:
            text += Trl.Get ("tPremiumModeButtonLabel") + "\n";
            
            if (Premium.IsPremiumMode ())
               text += Premium.GetPremiumModeLeftTimeText (false); 
            else
               text += Trl.Get ("tPremiumModeButtonInactiveLabel");
            break;
         }

         label.text = text;
      
         // The text is set even when a parent is inactive, but TextChanged is sent only when the
         // label is active in the hierarchy.
         if (label.gameObject.activeInHierarchy)
            label.gameObject.SendMessage ("TextChanged", SendMessageOptions.DontRequireReceiver);
      }

      if (progressBar != null)
      {
         Color color = progressBar.material.GetColor ("_Color");
         // The progress value is written straight into alpha, which the bar's shader uses as the
         // fill.
         color.a = barProgress;
         progressBar.material.SetColor ("_Color", color);
      }
   }
}
