using UnityEngine;

public class Movement : MonoBehaviour
{

    //right > 0 and left < 0

    //move speed
    public static float moveSpeed = 10.0f;

    private Rigidbody2D rb2D;

    private float moveHorizontal;
    private float moveVertical;

    private bool moveLeft = false;
    private bool moveRight = false;
    private bool moveDown = false;
    private bool moveUp = false;

    // Start is called before the first frame update
    void Start()
    {
        rb2D = gameObject.GetComponent<Rigidbody2D>();

    }


    // Update is called once per frame 
    void Update()
    {
        //Get Input
        moveHorizontal = Input.GetAxisRaw("Horizontal");
        moveVertical = Input.GetAxisRaw("Vertical");

        //logic for A button press - move left
        if (moveHorizontal == -1 && !moveRight)
        {
            moveRight = false;
            moveDown = false;
            moveUp = false;
            moveLeft = true;
            Vector3 rotation = new Vector3(0, 0, 0);
            this.transform.eulerAngles = rotation;
        }

        //logic for D button press - move right
        if (moveHorizontal == 1 && !moveLeft)
        {
            moveLeft = false;
            moveDown = false;
            moveUp = false;
            moveRight = true;
            Vector3 rotation = new Vector3(0, 180, 0);
            this.transform.eulerAngles = rotation;
        }

        //logic for S button press - move down
        if (moveVertical == -1 && !moveUp)
        {
            moveLeft = false;
            moveUp = false;
            moveRight = false;
            moveDown = true;
            Vector3 rotation = new Vector3(0, 180, 90);
            this.transform.eulerAngles = rotation;
        }

        //logic for W button press - move up
        if (moveVertical == 1 && !moveDown)
        {
            moveLeft = false;
            moveDown = false;
            moveRight = false;
            moveUp = true;
            Vector3 rotation = new Vector3(0, 0, 270);
            this.transform.eulerAngles = rotation;
        }
    }

    void FixedUpdate()
    {
        //all the fixed update
        if (moveLeft)
        {
            rb2D.velocity = new Vector2(-1 * moveSpeed, 0);
        }
        if (moveRight)
        {
            rb2D.velocity = new Vector2(1 * moveSpeed, 0);
        }
        if (moveDown)
        {
            rb2D.velocity = new Vector2(0, -1 * moveSpeed);
        }
        if (moveUp)
        {
            rb2D.velocity = new Vector2(0, 1 * moveSpeed);
        }
    }
}
