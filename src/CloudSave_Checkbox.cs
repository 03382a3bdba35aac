using UnityEngine;

/// <summary>
/// A checkbox of the cloud save's look; isChecked is its state. A click turns it over and tells
/// the target's function the new state.
/// </summary>
public class CloudSave_Checkbox : MonoBehaviour
{
    public bool       isChecked;
    public GameObject target;
    public string     function = "";

    public void Click()
    {
        isChecked = !isChecked;
        target.SendMessage(function, isChecked);
    }
}
