using UnityEngine;



/// <summary>
/// Drives the chasing character. It always runs right and jumps or slides when it meets trigger
/// tags. It stands still while it has hit the player, while the level is completed or paused, or
/// while stopImmi is set.
/// </summary>
public class ImmiManager : MonoBehaviour 
{	

    // movement config
    public float gravity = -25f;
    public float jumpHeight = 3f;
    public float runSpeed = 8f;
    public float groundDamping = 20f; // how fast do we change direction? higher means faster
    public float inAirDamping = 5f;
    public Animator _animator;
    public int AnimState = 1;

    [HideInInspector]
    private float normalizedHorizontalSpeed;

    private CharacterController2D _controller;
    private RaycastHit2D _lastControllerColliderHit;
    private Vector3 _velocity;

    private bool jump;

    public bool hitNSNow = false; 
    public bool stopImmi = false;
    public Transform immiDefPos;


    void Awake()
    {
        _animator = GetComponentInChildren<Animator>();
        _controller = GetComponent<CharacterController2D>();

        // listen to some events for illustration purposes
        _controller.onControllerCollidedEvent += onControllerCollider;
        _controller.onTriggerEnterEvent += onTriggerEnterEvent;
        _controller.onTriggerExitEvent += onTriggerExitEvent;
    }



    #region Event Listeners

    void onControllerCollider( RaycastHit2D hit )
    {
        // bail out on plain old ground hits cause they arent very interesting
        if( hit.normal.y == 1f )
            return;
    }

    void onTriggerEnterEvent( Collider2D other )
    {
        // This only records a request. Update applies the jump whether or not the character is
        // grounded.
        if ((other.tag == "Check1" ) || (other.tag == "JumpPoint" ) || (other.tag == "Check2"))
        {   
            if (!jump)
            {
               jump = true;   
            }

        }

        if ((other.tag == "CheckS1") || (other.tag == "CheckS2"))
        {
            _animator.Play(Animator.StringToHash("IKSlide"));
        }


        if (other.tag == "Player")
        {
            // Nothing in this class clears hitNSNow. Reset moves the character but leaves this
            // set.
            hitNSNow = true;
            _animator.Play(Animator.StringToHash("JustHitHim"));
        }
    }

    void onTriggerExitEvent( Collider2D other )
    {
    }





    #endregion


    // the Update loop contains a very simple example of moving the character around and controlling the animation
	void Update()
	{

        if ((hitNSNow) || (PlayerManager.completed) || (PlayerManager.paused) || (stopImmi))
        {
            // When stopped by the hit, JustHitHim keeps playing instead of being replaced by Idle.
            if (!hitNSNow)
            {
                _animator.Play(Animator.StringToHash("Idle"));
            }

            return;
        }

        _velocity = _controller.velocity;

        // grab our current _velocity to use as a base for all calculations
        normalizedHorizontalSpeed = 1;

        // Forces a positive x scale so the sprite faces right.
        if( transform.localScale.x < 0f )
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);



        if (_controller.isGrounded)
        {
            if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("IKSlide"))
            {
                _animator.Play(Animator.StringToHash("IKRun"));
            }

        }

        if (jump)
        {
            if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("JustHitHim")) // to ensure that the jump point check doesnt override the hit anim.....
            {
                 // Launch speed that reaches jumpHeight: v = sqrt(2*h*|g|). With 3 and -25 that is
                 // sqrt(150), about 12.25.
                 _velocity.y = Mathf.Sqrt(2 * jumpHeight * -gravity);
                _animator.Play(Animator.StringToHash("IKJump"));
                // This is cleared only when applied. While JustHitHim plays, the request waits for
                // a later frame.
                jump = false;
            }

        }



        // apply horizontal speed smoothing it. dont really do this with Lerp. Use SmoothDamp or something that provides more control
        var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
        // The Lerp factor is deltaTime*damping. At 60 fps on the ground that is 20/60, about 0.33,
        // so each frame closes a third of the gap to runSpeed. Lerp clamps the factor at 1.
        _velocity.x = Mathf.Lerp( _velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);

        // apply gravity before moving
        _velocity.y += gravity * Time.deltaTime;

        // The controller takes a displacement, so velocity is scaled by frame time.
        _controller.move( _velocity * Time.deltaTime );
	}


    public void Reset()
    {
        // Only position is restored; velocity and flags keep their values.
        gameObject.transform.position = immiDefPos.position;
    }


}
