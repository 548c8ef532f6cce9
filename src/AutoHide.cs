/*
 * Each time the object is enabled, it deactivates itself after time seconds.
 */
using UnityEngine;

public class AutoHide : MonoBehaviour
{
    public float time = 1.5f;

    private void OnEnable()
    {
        Invoke("Hide", time);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
