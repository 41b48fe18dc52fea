/*
 * Gives the selected tab the selected colour and brings it to the front, while the other tabs go
 * to the back with the unselected colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabManager : MonoBehaviour
{
    public GameObject[] tabs;
    public Color unsulectedColor;
    public Color selectedColor;


    public void TabSelected(int selectedIndex)
    {
        // Unselected tabs are moved to the first position in array order, so they end up reversed
        // and earlier entries draw above later ones. An out-of-range index leaves every tab
        // unselected, and each tab needs an Image component.
        for (int i = 0; i < tabs.Length; i++)
        {
            if (i == selectedIndex)
            {
                tabs[i].transform.SetAsLastSibling();
                tabs[i].GetComponent<Image>().color = selectedColor;
            }
            else
            {
                tabs[i].transform.SetAsFirstSibling();
                tabs[i].GetComponent<Image>().color = unsulectedColor;
            }
        }


    }


   
}
