using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Grabbable : MonoBehaviour
{
    GameObject player;
    public bool canBeGrabbed;
    private bool isGrabbed;
    private bool isThrowing;
    private float throwDistance = 4f;
    private float throwSpeed = 12f;


    // Start is called before the first frame update
    void Start()
    {
        // The player is looked up once, in Start.
        player = GameObject.FindGameObjectWithTag("Player");
        canBeGrabbed = true;

    }

    // Update is called once per frame
    void Update()
    {
        if(isGrabbed)
        {
            gameObject.transform.position = player.GetComponent<Player>().GetActionPoint();
        }

        if(isThrowing)
        {
            Enemy[] enemies = FindObjectsOfType<Enemy>();
            foreach(Enemy enemy in enemies)
            {
                // Every enemy within 1 unit is hurt each frame of the throw. A thrown enemy skips
                // itself. A 4-unit throw at 12 per second lasts about a third of a second, so
                // Enemy's 0.25 s window allows up to two hits.
                if(Vector2.Distance(enemy.transform.position, gameObject.transform.position) <= 1 && enemy.gameObject != gameObject)
                {
                    // Enemy hit and take damage
                    enemy.GetHurt();
                }
            }
        }
    }

    /// <summary>
    /// Deactivates any other functionality
    /// Sets the object to follow the player
    /// Sets the object as untouchable
    /// </summary>
    public void IsGrabbed()
    {
        // Disable every other component in the object
        Component[] components = gameObject.GetComponents(typeof(MonoBehaviour));

        // This loop also disables Grabbable itself, so it has to be re-enabled afterwards or
        // Update would stop carrying and throwing the object. A held Enemy's AI stops too.
        foreach(MonoBehaviour c in components)
        {
            c.enabled = false;
        }

        gameObject.GetComponent<Grabbable>().enabled = true;

        isGrabbed = true;
        canBeGrabbed = false;
    }

    /// <summary>
    /// Throw the object toward a direction
    /// Set the object as grabbable again once the throw has finished
    /// </summary>
    public void IsThrown(Vector2 direction)
    {
        isGrabbed = false;
        // A zero direction gives a target at the current position, ending the throw at once.
        Vector2 target = (Vector2)gameObject.transform.position + direction * throwDistance;

        StartCoroutine(Throwing(target));

        isThrowing = true;
    }

    IEnumerator Throwing(Vector2 target)
    {
        while(Vector2.Distance(gameObject.transform.position, target) > 0.1f)
        {
            gameObject.transform.position = Vector2.MoveTowards(gameObject.transform.position, target, throwSpeed * Time.deltaTime);
            yield return null;
        }

        ResetBehaviours();
    }

    private void ResetBehaviours()
    {
        // Reactivate all possible behaviours
        isThrowing = false;
        isGrabbed = false;
        // Afterwards every MonoBehaviour on the object is enabled, whatever its state before the
        // grab.
        canBeGrabbed = true;

        Component[] components = gameObject.GetComponents(typeof(MonoBehaviour));
        // Enable all behaviours potentially
        foreach (MonoBehaviour c in components)
        {
            c.enabled = true;
        }
    }
}
