/*
 * Steers an enemy toward the object named by find, moving along one axis at a time. Update picks a
 * unit direction along the larger gap to the target. It stores a new velocity only when its
 * countdown runs out, turning onto the other axis if a one-unit raycast meets a wall or enemy.
 * FixedUpdate then writes that stored velocity to the Rigidbody2D. The speed comes from dataSave
 * unless it is zero.
 */
using UnityEngine;

public class enemyMove : MonoBehaviour
{
    public int moveSpeed = 80;
    public string find = "player";
    public float waitTime = 5.0f;
    GameObject player;
    Vector2 movement;
    Rigidbody2D rigidbodyComponent;
    float time;
    GameObject data;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find(find);
        data = GameObject.Find("dataObject");
        int speed = data.GetComponent<dataSave>().enemySpeed;
        // A stored speed of zero keeps the inspector value of moveSpeed; isSlowToggle writes
        // either 60 or its fastSpeed here.
        if (speed != 0)
        {
            moveSpeed = speed;
        }
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 direction = player.transform.position - transform.position;
        float x = System.Math.Abs(direction.x);
        float y = System.Math.Abs(direction.y);
        // Ties go to the vertical axis: at an offset of (2, -2), x equals y, so the direction
        // becomes (0, -1).
        if (x > y)
        {
            direction.y = 0f; 
            if (direction.x > 0)
            {
                direction.x = 1f;
            }
            else
            {
                direction.x = -1f;
            }
        }
        else
        {
            direction.x = 0f; 
            if (direction.y > 0)
            {
                direction.y = 1f;
            }
            else
            {
                direction.y = -1f;
            }
        }
        
        // time starts at zero, so the first frame sets a velocity at once; afterwards each choice
        // is held for waitTime seconds, 5 by default, even as the player moves.
        if (time <= 0)
        {
            time = waitTime;
            Ray2D ray = new Ray2D(transform.position, new Vector2(direction.x,direction.y));
            // Only one unit ahead is checked, so an obstacle any farther away does not change the
            // direction.
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 1f);

            if (hit.collider != null)
            {
                GameObject go = hit.collider.gameObject;
                if(go.CompareTag("wall")|| go.CompareTag("enemy"))
                {
                    // When blocked, turns onto the other axis, toward the player's side of it.
                    if (direction.x != 0f)
                    {
                        direction.x = 0f;
                        if(player.transform.position.y > transform.position.y)
                        {
                            direction.y = 1f;
                        }
                        else
                        {
                            direction.y = -1f;
                        }
                    } else if (direction.y != 0f)
                    {
                        direction.y = 0f;
                        if(player.transform.position.x > transform.position.x)
                        {
                            direction.x = 1f;
                        }
                        else
                        {
                            direction.x = -1f;
                        }
                    }

                }
            }
             // Multiplied by the fixed physics step, so the velocity is the same at any frame rate.
             // For example, 60 × 1 × 0.02 = 1.2 units per second.
             movement = new Vector2(moveSpeed * direction.x * Time.fixedDeltaTime, moveSpeed * direction.y * Time.fixedDeltaTime);

            

            
        }
        else
        {
            time -= Time.deltaTime;
        }
        
        
    }

    private void FixedUpdate()
    {

        // The Rigidbody2D is looked up on the first physics step and reused after that.
        if (rigidbodyComponent == null)
        {
            rigidbodyComponent = GetComponent<Rigidbody2D>();
        }

        rigidbodyComponent.velocity = movement;
    }

    public void say()
    {
        Debug.Log("get!");
    }
}
