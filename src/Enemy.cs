/*
 * Enemy AI driven by a small state machine that only acts while the player is within 20 units. In
 * Kiting it backs away from a player closer than 5 units, dashing 3 units away when closer than 3,
 * and once its attack timer allows, it rolls CheckIfAttack to switch to Attacking. Attacking runs
 * MoveAndAttack, which chases the player for up to 4 seconds and calls the player's Spit on
 * contact before returning to Kiting. Enemies also push apart when nearer than 0.5 units and take
 * three hits to destroy, flashing red on each non-lethal one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    private float health = 3;
    private GameObject player;
    private float speed = 3;

    private CurrentState currentState;
    private float timeLastAttacked;
    private bool isAttacking;
    private float timeLastDashed;
    private float timeLastHitBySomeone;

    enum CurrentState
    {
        Kiting,
        Dashing,
        Attacking,
        Fetching
    };


    // Start is called before the first frame update
    void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        currentState = CurrentState.Kiting;
        // The first attack needs Time.time above this value plus 4, so between 7 and 16 seconds
        // after start, which staggers enemies.
        timeLastAttacked = Random.Range(3f, 12f);
    }

    // Update is called once per frame
    void Update()
    {
        // If the player is not far-ish away, don't do anything
        if (Vector2.Distance(player.transform.position, transform.position) < 20)
        {
            // Start a kiting AI
            if (currentState == CurrentState.Kiting)
            {
                if (Vector2.Distance(transform.position, player.transform.position) <= 5)
                {
                    // timeLastDashed starts at 0, so a dash can first happen after 2 seconds and
                    // then at most once every 2 seconds.
                    if (Vector2.Distance(transform.position, player.transform.position) <= 3 && Time.time > timeLastDashed + 2)
                    {
                        // DashAway sets the state to Dashing right away, so the kiting branch is
                        // skipped on later frames until the dash ends.
                        StartCoroutine(DashAway());
                    }
                    else
                    {
                        transform.Translate((transform.position - player.transform.position).normalized * speed * Time.deltaTime);
                    }
                }

                // Attack if certain amount of time has passed
                if (Time.time > timeLastAttacked + 4 && CheckIfAttack())
                {
                    currentState = CurrentState.Attacking;
                }
            }

            // Do attack in their current state
            if (currentState == CurrentState.Attacking)
            {
                // isAttacking stays true until MoveAndAttack ends or is stopped, so only one attack
                // runs at a time.
                if (!isAttacking)
                {
                    StartCoroutine("MoveAndAttack");
                }

                Vector2 playerToEnemy = transform.position - player.transform.position;
                Vector2 playerDirection = player.GetComponent<Player>().GetActionPointDirection();

                // The player aiming within 10 degrees of this enemy from under 4 units returns it to
                // kiting.
                if (Vector2.Angle(playerToEnemy.normalized, playerDirection) <= 10 && playerToEnemy.magnitude < 4)
                {
                    StopCoroutine("MoveAndAttack");
                    // Stopping the coroutine skips its cleanup, so the flags are reset here;
                    // timeLastAttacked was already set when it began, so the next attack still
                    // waits 4 seconds.
                    isAttacking = false;
                    currentState = CurrentState.Kiting;
                }
            }

            // Move slightly away from other enemies
            if (Vector2.Distance(transform.position, ClosestFriendPosition()) < 0.5f && ClosestFriendPosition() != Vector2.zero)
            {
                Vector2 toFriendVector = (Vector2)transform.position - ClosestFriendPosition();
                transform.Translate(toFriendVector.normalized * speed * Time.deltaTime);
            }
        }
    }

    private bool CheckIfAttack()
    {

        Vector2 playerToEnemy = transform.position - player.transform.position;
        Vector2 playerDirection = player.GetComponent<Player>().GetActionPointDirection();

        // An angle of 150 degrees or more means the enemy is within 30 degrees of straight behind
        // the player's aim.
        bool isBehindPlayer = Vector2.Angle(playerToEnemy.normalized, playerDirection) >= 150;
        bool closeToPlayer = playerToEnemy.magnitude <= 6;

        // && binds tighter than ||, so this reads as (11% roll or behind and within 6 units) and
        // fewer than four enemies attacking; Random.Range(0, 100) gives 0 to 99, and 0 to 10 is 11
        // values.
        return (Random.Range(0, 100) <= 10 || isBehindPlayer && closeToPlayer) && NumFriendsAttacking() < 4;
    }

    IEnumerator DashAway()
    {
        timeLastDashed = Time.time;
        Vector2 dashDirection = (transform.position - player.transform.position).normalized;
        // 3 units at 32 units per second takes about 0.1 seconds; the 5 unit check ends the dash
        // if the enemy is moved far off course.
        Vector2 dashTarget = (Vector2)transform.position + dashDirection * 3f;
        float distanceToTarget = Vector2.Distance(transform.position, dashTarget);
        currentState = CurrentState.Dashing;

        while (distanceToTarget >= 0.1f)
        {
            transform.position = Vector2.MoveTowards(transform.position, dashTarget, 32 * Time.deltaTime);
            distanceToTarget = Vector2.Distance(transform.position, dashTarget);

            if (distanceToTarget > 5f)
            {
                break;
            }
            yield return null;
        }

        currentState = CurrentState.Kiting;
    }

    IEnumerator MoveAndAttack()
    {
        timeLastAttacked = Time.time;
        isAttacking = true;

        Vector2 toPlayer = player.transform.position - transform.position;
        float attackStartTime = Time.time;
        bool attackFailed = false;

        // If the player is already within 0.5 units the loop is skipped and the attack lands at
        // once.
        while (toPlayer.magnitude > 0.5f)
        {
            transform.Translate(toPlayer.normalized * speed * Time.deltaTime);
            toPlayer = player.transform.position - transform.position;

            // After 4 seconds of chasing, the attack is dropped without calling Spit.
            if (Time.time > attackStartTime + 4)
            {
                attackFailed = true;
                break;
            }
            yield return null;
        }

        if (!attackFailed)
        {
            AttackPlayer();
        }
        isAttacking = false;
        currentState = CurrentState.Kiting;
    }

    private void AttackPlayer()
    {
        player.GetComponent<Player>().Spit();
    }

    public void GetHurt()
    {
        // The 0.25 second window limits damage from sources that call this every frame, such as a
        // thrown object overlapping the enemy; it also ignores hits in the first 0.25 seconds,
        // since the timer starts at 0.
        if(Time.time > timeLastHitBySomeone + 0.25f) { 
            timeLastHitBySomeone = Time.time;
            health -= 1;
            if (health > 0)
            {
                StartCoroutine("DamageAnimation");
            }
            else
            {
                Destroy(gameObject);
            }
        }
        
    }

    private int NumFriendsAttacking()
    {
        int amount = 0;
        // The count includes this enemy itself when it is attacking.
        Enemy[] allFriends = FindObjectsOfType<Enemy>();
        foreach (Enemy f in allFriends)
        {
            if (f.IsAttackMode())
            {
                amount++;
            }
        }
        return amount;
    }

    private int NumFriendsFetching()
    {
        int amount = 0;
        Enemy[] allFriends = FindObjectsOfType<Enemy>();
        foreach (Enemy f in allFriends)
        {
            if (f.IsFetchMode())
            {
                amount++;
            }
        }
        return amount;
    }

    private Vector2 ClosestFriendPosition()
    {
        float closestDistance = Mathf.Infinity;
        Enemy closestFriend = null;
        Enemy[] allFriends = FindObjectsOfType<Enemy>();
        foreach (Enemy f in allFriends)
        {
            // Instance IDs exclude this enemy, so a lone enemy gets no closest friend.
            if (GetInstanceID() != f.GetInstanceID())
            {
                Vector2 toFriendVector = f.transform.position - transform.position;
                if (toFriendVector.magnitude < closestDistance)
                {
                    closestDistance = toFriendVector.magnitude;
                    closestFriend = f;
                }
            }
        }

        if (closestFriend != null)
        {
            return closestFriend.transform.position;
        }
        else
        {
            return Vector2.zero;
        }
    }

    private GameObject ClosestPellet()
    {
        float closestDistance = Mathf.Infinity;
        GameObject closestPellet = null;
        Ability[] Pellets = FindObjectsOfType<Ability>();
        foreach (Ability pellet in Pellets)
        {
            // Ability components on the player's object are skipped, so only loose pellets count;
            // null is returned when there are none.
            if (pellet.transform.gameObject != player.gameObject)
            {
                Vector2 toPelletVector = pellet.transform.position - transform.position;
                if (toPelletVector.magnitude < closestDistance)
                {
                    closestDistance = toPelletVector.magnitude;
                    closestPellet = pellet.transform.gameObject;
                }
            }
        }
        return closestPellet;
    }

    private bool PelletsExist()
    {
        Ability[] Pellets = FindObjectsOfType<Ability>();
        foreach (Ability pellet in Pellets)
        {
            if (pellet.transform.gameObject != player.gameObject)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsAttackMode()
    {
        return currentState == CurrentState.Attacking;
    }

    public bool IsKiteMode()
    {
        return currentState == CurrentState.Kiting;
    }

    public bool IsFetchMode()
    {
        return currentState == CurrentState.Fetching;
    }

    private IEnumerator DamageAnimation()
    {
        // The red tint lasts 0.25 seconds, the same length as the damage window in GetHurt.
        float timeToResetColor = Time.time + 0.25f;

        gameObject.GetComponent<SpriteRenderer>().color = Color.red;

        while(Time.time < timeToResetColor)
        {
            yield return null;
        }

        gameObject.GetComponent<SpriteRenderer>().color = Color.white;
    }



}
