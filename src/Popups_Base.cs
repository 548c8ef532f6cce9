/*
 * Holds scene-wide references to the popup shadow, and sets its instance in Awake.
 */
using UnityEngine;

public class Popups_Base : MonoBehaviour
{
    public static Popups_Base Instance;

    public GameObject shadow;
    public Popup popup;

    void Awake()
    {
        Instance = this;
    }

}
