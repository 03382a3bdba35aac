/*
 * A coroutine that never ends pushes the menu-alpha slider value into the global shader float
 * _buttonAlpha every 1.213 seconds. Any shader reading that value therefore picks up slider
 * changes within that delay.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ButtonsAlpha : MonoBehaviour
{
    // Use this for initialization
    public void Start()
    {
        this.StartCoroutine(this.Idle());
    }

    public IEnumerator Idle()
    {
        for (;;) {
            yield return new WaitForSeconds(1.213f);
            Shader.SetGlobalFloat("_buttonAlpha", MUI_data.GetFloat(eSlider.menuAlpha));
        }
    }
}
