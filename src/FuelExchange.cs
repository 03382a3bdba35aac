/*
 * After at least five finished missions, waits for the fade-in, then 1.4 seconds, then until no
 * message box or base window is open. It may then offer through the mechanic to sell part of the
 * player's fuel for gold. A yes answer removes the fuel and adds the gold.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FuelExchange : MonoBehaviour {
	public FuelExchange() {
		
	}
	public void Start () {
		StartCoroutine(StartYielded());
	}
	public IEnumerator StartYielded () {
		if(Player.finishedMissions < 5) yield break;
		while(Fade.IsFadingIn()) {
			yield return null;
		}
		yield return new WaitForSeconds(1.4f);
		while(MessageBox.IsOpen() || BaseMenu.IsOpenedAnyBaseWindow()) {
			yield return null;
		}
		// Range(0, 4) returns 0 to 3 and only 0 continues, giving a one-in-four chance; fuel under
		// 1500 also ends the offer.
		if(UnityEngine.Random.Range(0, 4)>0) {
			yield break;
		}
		if(Player.GetFuel()<1500) {
			yield break;
		}
		{
			int u, g;
			// The offer grows with fuel held; for example, 3500 fuel falls to the 3000 tier and
			// offers 2000 fuel for 9 gold.
			if(Player.GetFuel()>= 6000) {
				u = 5000;
				g = 15;
			} else if(Player.GetFuel()>= 5000) {
				u = 4000;
				g = 14;
			} else if(Player.GetFuel()>= 4000) {
				u = 3000;
				g = 12;
			} else if(Player.GetFuel()>= 3000) {
				u = 2000;
				g = 9;
			} else if(Player.GetFuel()>= 2000) {
				u = 1000;
				g = 5;
			} else  {
				u = 500;
				g = 2;
			}
			
			MessageBox.ShowMechanicYesNo(Trl.GetFormat("t_MechanicSellFuelQuestion", u+"", g+""));
			while(MessageBox.IsOpen()) {
				yield return null;
			}
			if(MessageBox.yes) {
				Player.AddFuel(-u);
				Player.AddGold(g);
			}
		}
	}
}
