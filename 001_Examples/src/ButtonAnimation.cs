using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drives the Animator's OverMouse flag from pointer enter and exit.
/// </summary>
public class ButtonAnimation : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        anim.SetBool("OverMouse", true);

    }

    public void OnPointerExit(PointerEventData eventData)
    {
        anim.SetBool("OverMouse", false);
    }
}
