/*
 * Gives a UI element an idle animation and a pressed look. On enable the animator gets a random
 * speed and start point, so several buttons don't pulse in step. Pressing stops the animator and
 * sets the scale to 1.1. Releasing or leaving turns the animator back on and resets the scale.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonEffect : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    bool isPointingDown;
    Animator animator;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

	private void OnEnable()
	{
        if (animator != null)
        {
            animator.SetFloat("Speed", Random.Range(0.15f, 0.25f));
            animator.enabled = true;
            animator.Play("buttonEffect", 0, Random.Range(0f, 1f));
        }
	}

	private void OnDisable()
	{
        if (animator != null)
        {
            animator.enabled = false;
        }
	}

    public void OnPointerDown(PointerEventData eventData)
    {
        isPointingDown = true;
        Highlight();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isPointingDown = false;
        UnHighlight();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // isPointingDown stays set on exit, so dragging back in while still held highlights the
        // button again through OnPointerEnter.
        UnHighlight();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (isPointingDown)
        {
            Highlight();
        }
    }

    void Highlight()
    {
        if (animator != null)
        {
            animator.enabled = false;
        }
        transform.localScale = new Vector3(1.1f, 1.1f, 1f);
    }

    void UnHighlight()
    {
        if (animator != null)
        {
            animator.enabled = true;
        }
        transform.localScale = Vector3.one;
    }
}
