/*
 * Fills a dropdown with tail options, adding gold and silver only when PlayFabManager flags them
 * unlocked, and publishes the chosen option's text through the static employee, which TailColor
 * compares against the same three strings.
 */
using UnityEngine;
using UnityEngine.UI;

public class TailChanger : MonoBehaviour
{
    public Dropdown dropdown;
    public static string employee;
    private string defaultt = "default", gold = "gold", silver = "silver";

    void Start()
    {
        var dd = GetComponent<Dropdown>();
        dd.options.Add(new Dropdown.OptionData
        {
            text = defaultt
        });

        // Gold is appended before silver, so with only silver unlocked, silver sits at index 1.
        if (PlayFabManager.goldUnlocked == true)
        {
            dd.options.Add(new Dropdown.OptionData
            {
                text = gold
            });
        }

        if (PlayFabManager.silverUnlocked == true)
        {
            dd.options.Add(new Dropdown.OptionData
            {
                text = silver
            });
        }

        DropdownValueChanged(dd);
        dd.onValueChanged.AddListener(delegate
        {
            DropdownValueChanged(dd);
        });
    }

    public void DropdownValueChanged(Dropdown changed)
    {
        employee = dropdown.options[dropdown.value].text;
        Debug.Log(employee);
    }
}
