using UnityEngine;

public class Interactable : MonoBehaviour
{
    protected GameObject player;
    protected Player playerController;
    protected float distanceToInteraction;
    private bool buttonInputForInteraction;


    // Start is called before the first frame update
    void Awake()
    {
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        // The player and its controller are looked up again every frame. Subclasses must call
        // base.Update before using them, and a Player-tagged object must exist.
        player = GameObject.FindGameObjectWithTag("Player");
        playerController = player.GetComponent<Player>();
        // The radius is reset to 1 every frame, so values set elsewhere don't last.
        distanceToInteraction = 1;
        buttonInputForInteraction = false;
    }

    /// <summary>
    /// Checks if the target object is close enough to the object.
    /// If it is, returns true; otherwise, returns false.
    /// </summary>
    protected bool CanInteract(GameObject targetObject)
    {
        // An object never interacts with itself.
        return targetObject != gameObject && Vector2.Distance(gameObject.transform.position, targetObject.transform.position) <= distanceToInteraction;
    }

    public virtual void PickedUp()
    {

    }
}
