/*
 * Drives the ball, which falls and bounces off cylinders at a fixed speed while horizontal finger
 * drags move it within a clamped range. A tap in the main menu starts the game through UIManager,
 * and 0.2 s later delayStart switches GameManager to INGAME. Each cylinder hit bounces the ball
 * up, plays a splash, moves the camera and scores when a higher cylinder index is reached;
 * triggers open cylinders and collect gold.
 */
using UnityEngine;
using DG.Tweening;

public class Player : MonoBehaviour
{
    private SpriteRenderer _renderer;
    private int limitIndex, currentIndex;
   public Rigidbody2D _rigidbody;
    private Vector2 oldVel;

    // other
    private float firstXPos;
    /// <summary>
    /// Largest horizontal offset from x = 0 that a drag can reach; with fingerSpeed 15 the summed
    /// drag fraction is clamped to ±2.8/15 ≈ ±0.187 of the screen width.
    /// </summary>
    private float margin = 2.8f;
    private float fingerSpeed = 15f;
    private float compoundingPercent;
    private float xFingerDistScreenPercent;
    private float previousXPos;
    private float currentXPos;
    private float xPos;
    private float VELOCITY = 14f;
    bool isDelayGameEntered;

    void Awake()
    {
        _renderer = GetComponent<SpriteRenderer>();
    }
    /// <summary>
    /// Resets for a new run: limitIndex -1 lets the first cylinder (index 0) score, and the camera
    /// sits 2 units above the ball.
    /// </summary>
    public void preparePlayer()
    {
        isDelayGameEntered = false;
        transform.position = new Vector3(0, 0.8f, 0); 
        _rigidbody.velocity = new Vector2(0, -VELOCITY);
        limitIndex = -1;
        currentIndex = 0;
        Camera.main.transform.position = new Vector3(transform.position.x, transform.position.y + 2, -10);
    }
    /// <summary>
    /// Resumes after a second chance: the first listed cylinder is stopped and centred, the ball is
    /// put 0.8 above it and falling, and control returns to INGAME after 0.2 s.
    /// </summary>
    public void devamEttir()
    {
        previousXPos = currentXPos;
        isDelayGameEntered = false;
        Invoke("delayStart", 0.2f);
        GameManager.instance.cyclinderList[0].stopMovingCyclinderAndMoveCenter();
        transform.position = new Vector3(GameManager.instance.cyclinderList[0].transform.position.x, GameManager.instance.cyclinderList[0].transform.position.y + 0.8f, 0);
        _rigidbody.velocity = new Vector2(0, -VELOCITY);
        Camera.main.transform.position = new Vector3(0, transform.position.y + 2, -10);
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && !isDelayGameEntered)
        {
            // The press position becomes the drag reference, so the first drag frame has a zero
            // delta and the ball does not jump.
            currentXPos = Input.mousePosition.x;
           
            if (GameManager.instance.gameState == GameStates.MAINMENU && !isDelayGameEntered)
            {
                isDelayGameEntered = true;
                Invoke("delayStart", 0.2f);
                UIManager.instance.startGame();
                return;
            }
        }
        if (GameManager.instance.gameState == GameStates.INGAME)
        {
            if (GameManager.instance.checkForDead()) return;

            if (Input.GetMouseButton(0))
            {
                previousXPos = currentXPos;
                currentXPos = Input.mousePosition.x;
                xFingerDistScreenPercent = (previousXPos - currentXPos) / Screen.width;

                // The drag fraction accumulates while its scaled value stays within margin, else
                // it pins to the nearer bound; e.g. 0.15 + 0.1 = 0.25, 0.25 × 15 = 3.75 > 2.8, so
                // it becomes 2.8/15.
                if (Mathf.Abs(compoundingPercent + xFingerDistScreenPercent) * fingerSpeed <= margin)
                {
                    compoundingPercent = compoundingPercent + xFingerDistScreenPercent;
                }
                else if (compoundingPercent + xFingerDistScreenPercent < 0)
                {
                    compoundingPercent = -margin / fingerSpeed;
                }
                else
                {
                    compoundingPercent = margin / fingerSpeed;
                }

                xPos = compoundingPercent * fingerSpeed;
                // The sign flip makes the ball follow the finger: dragging 100 px right on a 1000
                // px screen gives -0.1, xPos -1.5, x = 1.5.
                transform.position = new Vector3(-xPos, transform.position.y, 0f);
            }

        }
    }
    void delayStart()
    {
        xPos = 0;
        compoundingPercent = 0;
        GameManager.instance.gameState = GameStates.INGAME;
    }

    private void FixedUpdate()
    {
        //store the velocity of the ball every physics cycle used for bounces on side wals
        oldVel = _rigidbody.velocity;
    }

    //when ball triggers event
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (GameManager.instance.gameState != GameStates.INGAME) return;
        if (collision.tag.Equals("BottomCollider"))
        {
            collision.transform.parent.gameObject.GetComponent<Cyclinder>().openDelayly();
        }
        else if (collision.tag.Equals("Gold"))
        {
            Destroy(collision.gameObject);
            GameManager.instance.collectGold();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        //if the player touches the cyclinder
        if (collision.collider.CompareTag("Cyclinder"))
        {
            Cyclinder cyclinder = collision.transform.parent.gameObject.GetComponent<Cyclinder>();
            cyclinder.doScaleAnimation();

            Vector3 collisionPos = collision.transform.parent.position;
            UIManager.instance.PlaySplashAnim(new Vector3(transform.position.x, collisionPos.y, collisionPos.z), _renderer.color, collision.transform);

            int collisionIndex = cyclinder.index;

            _rigidbody.velocity = new Vector2(0, VELOCITY);
            Camera.main.transform.DOMoveY(transform.position.y + 2, 0.5f);

            if (GameManager.instance.gameState == GameStates.INGAME)
            {
                // Only a new highest cylinder scores, so bouncing again on the same one adds
                // nothing.
                if (collisionIndex > limitIndex)
                {
                    GameManager.instance.addScore(1);
                    limitIndex = collisionIndex;
                }

                GameManager.instance.removeLowerThanThis(limitIndex - 1);
            }
        }
    }

}
