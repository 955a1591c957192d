/*
 * Runs the player in a demo level with the same movement and swipe handling as PlayerManager. Its
 * paused, died and completed flags are instance fields, read by ImmiManagerDemo through its
 * plyMngr reference. Instead of failing, hitting a numbered check tag moves the player and the
 * imranPos object to fixed positions. Reaching EndPoint records the demo as played in PlayerPrefs
 * and plays the score panel animation. The run speed stays at runSpeed, with no gradual increase.
 */
using UnityEngine;
using UnityEngine.UI;


public class PlayerManagerDemo : MonoBehaviour 
{	

    // movement config
    public float gravity = -25f;
    public float jumpHeight = 3f;
    public float runSpeed = 8f;
    public float groundDamping = 20f; // how fast do we change direction? higher means faster
    public float inAirDamping = 5f;

    public bool paused = true;
    [HideInInspector]
    private float normalizedHorizontalSpeed;

    private CharacterController2D _controller;
    private RaycastHit2D _lastControllerColliderHit;
    private Vector3 _velocity;

    public bool died = false;
    public bool completed = false;
    private Animator _animator;

    public Animator _animatorPanelScore; 

    public Button pauseBtn;
    public GameObject imranPos;

    private bool jumping;
    public SwipeManager swipeManger;

    public GameObject dummpPM;



	void Awake()
	{
        dummpPM.SetActive(false); 
        // Each check below places imranPos 4.5 units behind the player's new x, for example 19.5
        // and 15.
        imranPos.transform.position = new Vector3(-4.5f, 0.1f, 0f);
     
        // Sets PlayerManager's static flag, not this class's paused field, which starts true from
        // its initializer.
        PlayerManager.paused = true; 
        _animator = GetComponent<Animator>();
        _controller = GetComponent<CharacterController2D>();

        // listen to some events for illustration purposes
        _controller.onControllerCollidedEvent += onControllerCollider;
        _controller.onTriggerEnterEvent += onTriggerEnterEvent;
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
        switch (other.tag)
        {

            // Each tag sends the player and imranPos to its own fixed pair of positions. Tags 3
            // and 4 do this only when the player is not in SlideNS, so a timely duck leaves the
            // player where it is.
            case "1":
                transform.position = new Vector3(19.5f, 0f, 0f);
                imranPos.transform.position = new Vector3(15f, 0.1f, 0f);
                break;

            case "2":
                transform.position = new Vector3(49.5f, 0f, 0f);
                imranPos.transform.position = new Vector3(45f, 0.1f, 0f);
                break;

            case "3":
                if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("SlideNS"))
                {
                    transform.position = new Vector3(79.5f, 0f, 0f);
                    imranPos.transform.position = new Vector3(75f, 0.1f, 0f);
                }
                break;

            case "4":
                if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("SlideNS"))
                {
                    transform.position = new Vector3(109.5f, 0f, 0f);
                    imranPos.transform.position = new Vector3(105f, 0.1f, 0f);
                }
                break;
            case "EndPoint":
                 _animator.Play(Animator.StringToHash("Idle"));
                 gameObject.GetComponent<Renderer>().enabled = false;
                 // Stops this Update and is the flag ImmiManagerDemo reads to switch to idle.
                 completed = true;
                 dummpPM.SetActive(true); 
                dummpPM.GetComponent<Animator>().Play("DummyToPM");
                DemoCompleted();          // Victory it is...........
                break;
               
        }
    }

    #endregion


    // the Update loop contains a very simple example of moving the character around and controlling the animation
	void Update()
	{

        if ((died) || (completed))
        {
            return; 
        }
        

        if (paused)
        {
            _animator.Play(Animator.StringToHash("Idle"));
        }

        else
        {
            
            _velocity = _controller.velocity;

            // grab our current _velocity to use as a base for all calculations
            normalizedHorizontalSpeed = 1;

            if (transform.localScale.x < 0f)
                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);



            if (_controller.isGrounded)
            {
                SwipeManager.SwipeDirection swipeDirection = swipeManger.getSwipeDirection();

                if ((SwipeManager.SwipeDirection.Jump == swipeDirection) || (jumping))
                {
                    _animator.Play(Animator.StringToHash("JumpNS"));
                    // Same jump impulse as PlayerManager: about 12.25 units per second with the
                    // defaults.
                    _velocity.y = Mathf.Sqrt(2 * jumpHeight * -gravity);
                    jumping = false;
                }
                else if (SwipeManager.SwipeDirection.Duck == swipeDirection)
                {
                    _animator.Play(Animator.StringToHash("SlideNS"));
                }
                else if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("SlideNS"))
                {
                    _animator.Play(Animator.StringToHash("RunNS"));
                }
            }

            // apply horizontal speed smoothing it. dont really do this with Lerp. Use SmoothDamp or something that provides more control
            var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
            _velocity.x = Mathf.Lerp(_velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);

            // apply gravity before moving
            _velocity.y += gravity * Time.deltaTime;

            _controller.move(_velocity * Time.deltaTime);
        }
	}

    private void DemoCompleted()
    {
        _animatorPanelScore.Play(Animator.StringToHash("WSPU"));

        // Saved immediately so the record is written even if the app closes right after the demo.
        PlayerPrefs.SetString("Demo", "Played");
        PlayerPrefs.Save();

        // Disables only the Button component, so the button stays visible but no longer responds
        // to clicks.
        pauseBtn.enabled = false; 
    }

    public void SwipeUp()
    {
        Debug.Log("SwipeUp1");
        // As in PlayerManager, a swipe-up only sets jumping; Update applies it on the next
        // grounded frame.
        if (_controller.isGrounded && (!paused) && (!completed) && (!died))
        {
            jumping = true;
            Debug.Log("SwipeUp2");
        }
    }

    public void SwipeDown()
    {
        Debug.Log("SwipeDown1");

        if (_controller.isGrounded && (!paused) && (!completed) && (!died))
        {
            Debug.Log("SwipeDown2"); 
            _animator.Play(Animator.StringToHash("SlideNS"));
        }
    }
}
