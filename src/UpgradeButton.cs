using UnityEngine;

/// <summary>
/// A button of the hangar's upgrades list; its bar shows the selected plane's level of the upgrade,
/// 0.2 of alpha a level as in UpgradeBuyWindow. A click opens the buy window for the upgrade.
/// </summary>
public class UpgradeButton : MonoBehaviour
{
	public eUpgrade upgrade;
	public Renderer progress;
	public Renderer icon;
	public UpgradeBuyWindow upgradeBuyWindow;

	public void UpdatePlane()
	{
		if (PlayerPlanes.playerPlane == null) return;
		Color c = progress.material.GetColor("_Color");
		c.a = PlayerPlanes.playerPlane.GetUpgrade((int)upgrade) * 0.2f;
		progress.material.SetColor("_Color", c);
	}

	public void Click()
	{
		upgradeBuyWindow.SetUpgrade(upgrade, icon.material);
	}
}
