/*
 * Shows base cost, plane count and crew/pilots on three TextMesh lines, redrawing when base cost
 * changes.
 */
using UnityEngine;

public class BaseCostCounter : MonoBehaviour
{
    int  cash;

    //      ---     ---     ---     Unity     ---     ---     ---     //

    public void  Start()
    {
        Print();
    }
    //            --- 

    public void  Update()
    {
        // Only base cost is watched; plane or crew changes alone don't redraw.
        if(cash != Player.BaseCost())
            Print();
    }
    //            ---

    //      ---     ---     ---     ---     ---     ---     ---     //

    public void  Print()
    {
        cash = Player.BaseCost();

        GetComponent<TextMesh>().text = string.Empty + cash + "\n" + 
            Player.GetPlanesCount() + "\n" +
            Player.GetCrewCount() + "/" + Player.GetPilotsCount();
    }
    //            ---
}
