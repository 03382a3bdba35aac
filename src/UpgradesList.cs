/*
 * Each frame in which PlayerPlanes.currentPlane has changed, shows the 20mm and cannon upgrade
 * buttons only if the new plane has those weapons, then tells every child UpgradeButton to update.
 */
using UnityEngine;

public class UpgradesList : MonoBehaviour {

	GameObject plane;
	public GameObject button20mm;
	public GameObject buttonCannon;

	public void Update() {
		if(plane == PlayerPlanes.currentPlane)return;
		plane = PlayerPlanes.currentPlane;
		button20mm.SetActive(plane.GetComponent<Cannon20mm>() != null);
		buttonCannon.SetActive(plane.GetComponent<PlaneBody>().cannon != null);

		UpgradeButton[] ub = gameObject.GetComponentsInChildren<UpgradeButton>();
		for(int i=0; i<ub.Length; i++ ) ub[i].UpdatePlane();
	}


}
