/*
 * Shows one label and value row in a tip list by writing the two strings into its title and count
 * Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipData : MonoBehaviour
{
    public Text title;
    public Text count;

    public void Show(string t,string c)
    {
        title.text = t;
        count.text = c;
    }
}
