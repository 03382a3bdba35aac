using UnityEngine;

/// <summary>
/// One booster or token row of a pack's preview in IAPShopWindow.
/// </summary>
public class IAPBoosterTokenItem : MonoBehaviour
{
	public TextMesh textName;
	public TextMesh textDescription;
	public Renderer icon;
}
