/*
 * Wanders an object around a bounded area. A new random target point is picked every five seconds,
 * and again whenever the object leaves a ±600 by ±300 local box. The play flag hands each new
 * target to Update, which turns it into a unit direction once, then steps along that direction and
 * rotates to face it every frame.
 */
using UnityEngine;

public class AnimalController : MonoBehaviour
{
    public float moveSpeed;
    public Vector3 dir;
    public float turnSpeed;
    private float targetAngle;

    void Awake()
    {

    }

    // Start is called before the first frame update
    void Start()
    {
        dir = Vector3.up;

        // Set random direction every 5 second
        InvokeRepeating("SetNewDirection", 0, 5);
    }


    /// <summary>
    /// "dx" puts the object at x 330 and "sx" at x -330, both with y 0; any other value keeps the
    /// current spot, and every case then gets a random offset.
    /// </summary>
    public void InitAnimal (string pos)
    {
        if (pos == "dx") {
            transform.localPosition = new Vector3(330, 0, transform.localPosition.z);
        } else if (pos == "sx") {
            transform.localPosition = new Vector3(-330, 0, transform.localPosition.z);
        }
        PlaceInRandomPosition();
    }

    void PlaceInRandomPosition ()
    {
        transform.localPosition = new Vector3(
            transform.localPosition.x + Random.Range(-100f, 100f),
            transform.localPosition.y + Random.Range(-100f, 100f),
            transform.localPosition.z
        );
    }

    // Set new direction
    Vector3 direction;
    bool play = true;
    void SetNewDirection() {
        play = true;
        direction = new Vector3(Random.Range(-360f, 360f), Random.Range(-360f, 360f), 0);
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 currentPos = transform.position;

        if (play)
        {
            // Set direction
            dir = direction - currentPos;
            dir.z = 0;
            // Normalizing makes the speed depend only on moveSpeed, not on how far away the target
            // is.
            dir = dir.normalized;
            play = false;
        }

        // Animate

        Vector3 nextPos = dir * moveSpeed + currentPos;
        // Lerping by deltaTime moves the object moveSpeed units per second: with moveSpeed 100 and
        // a 0.02 s frame, the step is 2 units.
        transform.position = Vector3.Lerp(currentPos, nextPos, Time.deltaTime);

        // Subtracting 90 points the object's local up axis along dir: dir (1,0) gives -90 degrees.
        targetAngle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90f;
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, targetAngle), turnSpeed * Time.deltaTime);

        // CHeck borders collision
        CheckBordersCollision();
    }

    /// <summary>
    /// The checks run in order, so at a corner the later one overwrites the target; each one picks
    /// a target toward the inside, e.g. x from 60 to 360 after passing x -600.
    /// </summary>
    private void CheckBordersCollision ()
    {
        if (transform.localPosition.x < -600)
        {
            play = true;
            direction = new Vector3(Random.Range(60f, 360f), Random.Range(-360f, 360f), 0);
        }

        if (transform.localPosition.x > 600)
        {
            play = true;
            direction = new Vector3(Random.Range(-360f, -60f), Random.Range(-360f, 360f), 0);
        }

        if (transform.localPosition.y > 300)
        {
            play = true;
            direction = new Vector3(Random.Range(-360f, 360f), Random.Range(-360f, -60f), 0);
        }

        if (transform.localPosition.y < -300)
        {
            play = true;
            direction = new Vector3(Random.Range(-360f, 360f), Random.Range(60f, 360f), 0);
        }
    }
}
