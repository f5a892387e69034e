using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerMover : MonoBehaviour
{
    //state tracking for motion action and what to do every frame
    enum eMoveState
    {
        IDLE,
        MOVE_LEFT,
        MOVE_RIGHT,
        MOVE_UP,
        MOVE_DOWN,
        JUMP,
        LAND
    }

    //what it's doing now
    eMoveState currentMoveState;

    //the transform we will be rotating around
    Transform playerCube;

    //game object for the start screen - so we can turn it off when they first move
    GameObject instructions;

    //prefab to place on the ground each time we move 
    [SerializeField]
    GameObject squarePrefab;

    //movingAudio source 
    private AudioSource myMovingSpeaker;
    //landing speaker 
    private AudioSource myLandingSpeaker;

    //degree rate to rotate at when active
    Quaternion targetRotation = Quaternion.identity;
    /// <summary>
    /// Degrees per second, so one 90 degree roll takes half a second.
    /// </summary>
    float rotationRate = 180.0f;

    //unit size each step should take
    float stepSize = 1.0f;

    //cache local position to move to
    Vector3 targetPosition = Vector3.zero;

    //movement speed each frame
    float maxMoveRatePerSecond = 2.0f;

    //remembers jump force
    private float jumpImpulse = 30.0f;
    /// <summary>
    /// Jump uses height and groundLevel in the child's local space. groundLevel stays 0 because
    /// nothing assigns it.
    /// </summary>
    private float currentJumpForce;
    private float height;
    private float groundLevel;

    //gravity rate for each frame in jump state
    private float gravity = -300.0f;

    //squash factor while on land
    private float squashFactor = 0.6f;
    private float currentSquashAmount;
    private float squashRecoverFactor = 5.0f;
    /// <summary>
    /// World y of the parent at start, used to put it back on the ground after a squash.
    /// </summary>
    private float homePositionY;

	// Use this for initialization
	void Start ()
    {
        //cache the playercube
        playerCube = this.transform.Find("PlayerCube");

        //setup first rotation
        targetRotation = this.transform.rotation;

        //first forward position is just current position
        targetPosition = this.transform.position;

        //remember home position
        homePositionY = this.transform.position.y;

        //hit the default speaker
        myMovingSpeaker = this.gameObject.GetComponent<AudioSource>();

        //hit the landing speaker
        myLandingSpeaker = this.transform.Find("LandingSpeaker").gameObject.GetComponent<AudioSource>();

        //cache the instructions game object
        instructions = GameObject.Find("Instructions");

        //never see the mouse cursor
        Cursor.visible = false;
    }

    // Update is called once per frame
    void Update ()
    {
        //always quit on escape press
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Quit does nothing in the editor and takes effect only in a built player.
            Application.Quit();
        }

        //reload the level on R press
        if (Input.GetKeyDown(KeyCode.R))
        {
            // Reloads the scene from its build index, so every object and state starts over.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }

        //take actions based off state for each frame
        switch(currentMoveState)
        {
            // Arrow checks are not exclusive, so with two keys held the later call wins and
            // overwrites the target and the state. Each call also places a square and plays a
            // sound.
            case (eMoveState.IDLE):

                //take direction actions off specific key states
                //while this is faster, probably can't do diagonals like this
                //it's a good starting point to build the state machine
                //    this is called an event pump - designed to take action on events
                //    polling is a type of event pump, as is the more complex queued delegate endpoint.
                //    info here: https://en.wikipedia.org/wiki/Event_(computing)

                //test if we have pressed the left arrow key 
                if (Input.GetKey(KeyCode.LeftArrow))
                {
                    //do the action move to the left function
                    moveLeft();
                }

                //test if we have pressed the right arrow key
                if (Input.GetKey(KeyCode.RightArrow))
                {
                    //do the action move to the right function
                    moveRight();
                }

                //test if we have pressed the up arrow key
                if (Input.GetKey(KeyCode.UpArrow))
                {
                    //do the action move forward function
                    moveUp();
                }

                //test if we have pressed the down arrow key
                if (Input.GetKey(KeyCode.DownArrow))
                {
                    //do the action move backwards function
                    moveDown();
                }

                //test if we have pressed the space bar key
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    //do a jump
                    jump();
                }
                // Jump runs only from idle, so it cannot start during a roll, and a roll cannot
                // start during a jump or the squash.
                break;

            // Ends when either the rotation or the position arrives, then snaps both. At 180
            // degrees and 2 units per second the 90 degree roll and the 1 unit step both take half
            // a second.
            case (eMoveState.MOVE_LEFT):
            case (eMoveState.MOVE_RIGHT):
            case (eMoveState.MOVE_UP):
            case (eMoveState.MOVE_DOWN):

                //do moves based off
                //    calculating a target rotation per frame
                
                //assign my rotation local rotation value
                //to rotate between our local rotation value on the transform and the target
                playerCube.transform.localRotation = Quaternion.RotateTowards(playerCube.transform.localRotation, targetRotation, rotationRate * Time.deltaTime);
                
                //move towards my cached position by a max move rate per second
                transform.position = Vector3.MoveTowards(transform.position, targetPosition, maxMoveRatePerSecond * Time.deltaTime);

                //test if we are at the target rotation or position - if so, we are done
                if (playerCube.transform.localRotation == targetRotation || transform.position == targetPosition)
                {
                    //make sure our local rotation always matches our target rotation as a safety net
                    //quaternions are pretty touchy like this - if we don't do this, sometimes we end up at 89 degrees
                    playerCube.transform.localRotation = targetRotation;
                    
                    //move to target position as well in case we are not there
                    transform.position = targetPosition;

                    //done moving
                    currentMoveState = eMoveState.IDLE;
                }

                break;

            // Height and force both change by deltaTime, so the jump is about as high and long at
            // any frame rate.
            case (eMoveState.JUMP):

                //rise based off current upward force
                height += currentJumpForce * Time.deltaTime;

                //apply gravity per frame to slow the rise and speed up the fall
                currentJumpForce += gravity * Time.deltaTime;

                //test if we are above the ground level position
                //if so, don't go lower
                if(height > groundLevel)
                {
                    //get current local position
                    Vector3 tempPosition = this.playerCube.transform.localPosition;

                    //set the y position (height) value on the vector
                    tempPosition.y = height;

                    //assign the  vector back to the local position
                    this.playerCube.transform.localPosition = tempPosition;
                }

                //if we are done with the jump, land instead
                else
                {
                    //get current local position
                    Vector3 tempPosition = this.playerCube.transform.localPosition;

                    //set the y position (height) value on the vector
                    tempPosition.y = groundLevel;

                    //assign the  vector back to the local position
                    this.playerCube.transform.localPosition = tempPosition;

                    //swap to idle state - otherwise everything will freeze
                    currentMoveState = eMoveState.IDLE;

                    //land - can safely set the squash factor and do things like play sounds
                    land();
                }

                //done
                break;

            // Squash is applied to this parent transform, while the move states rotate and the
            // jump lifts only the child PlayerCube.
            case (eMoveState.LAND):

                //if we have a squash amount
                if(currentSquashAmount > 0)
                {
                    //decrease it
                    currentSquashAmount = Mathf.MoveTowards(currentSquashAmount, 0, squashRecoverFactor * Time.deltaTime);

                    //squash the y axis
                    Vector3 myScale = this.transform.localScale;
                    // Squash goes from 0.6 back to 0 at 5 per second, so the cube recovers in
                    // about 0.12 seconds.
                    myScale.y = 1.0f - currentSquashAmount;
                    this.transform.localScale = myScale;

                    //lower the y position as well so the square doesn't float above the ground
                    Vector3 myPosition = this.transform.position;
                    // Lowers the parent by half the lost height so the bottom face stays on the
                    // ground, e.g. squash 0.6 gives scale 0.4 and y = home - 0.3.
                    myPosition.y = homePositionY - currentSquashAmount / 2;
                    this.transform.position = myPosition;
                }

                //unsquash and swap to idle
                else
                {
                    //reset any squash back to 0
                    this.transform.localScale = Vector3.one;

                    //reset position back on ground
                    Vector3 myPosition = this.transform.position;
                    myPosition.y = homePositionY;
                    this.transform.position = myPosition;

                    //done moving
                    currentMoveState = eMoveState.IDLE;
                }
                break;
        }
    }

    /// <summary>
    /// Turns the parent to face the move direction, then rolls the child 90 degrees about its own
    /// local x axis.
    /// </summary>
    void moveLeft()
    {
        //log movement state
        this.currentMoveState = eMoveState.MOVE_LEFT;

        //place square in the world
        placeSquare();

        //point our forward direction to the left
        this.transform.rotation = Quaternion.Euler(new Vector3(0, -90, 0));

         //assign target rotation to forward local so we roll in that direction
        targetRotation = playerCube.transform.localRotation * Quaternion.Euler(new Vector3(90, 0, 0));
      
        //cache target position to a stepSize ahead of current in directon we are moving
        targetPosition = this.transform.position + (stepSize * -Vector3.right);
    }

    void moveRight()
    {
        //log movement state
        this.currentMoveState = eMoveState.MOVE_RIGHT;

        //place square in the world
        placeSquare();

        //point our forward direction to the right
        this.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));

        //assign target rotation to forward local so we roll in that direction
        targetRotation = playerCube.transform.localRotation * Quaternion.Euler(new Vector3(90, 0, 0));

        //cache target position to a stepSize ahead of current in directon we are moving
        targetPosition = this.transform.position + (stepSize * Vector3.right);
    }

    void moveUp()
    {
        //log movement state
        this.currentMoveState = eMoveState.MOVE_UP;

        //place square in the world
        placeSquare();

        //point our forward direction forward
        this.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));

        //assign target rotation to forward local so we roll in that direction
        targetRotation = playerCube.transform.localRotation * Quaternion.Euler(new Vector3(90, 0, 0));

        //cache target position to a stepSize ahead of current in directon we are moving
        targetPosition = this.transform.position + (stepSize * Vector3.forward);
    }

    void moveDown()
    {
        //log movement state
        this.currentMoveState = eMoveState.MOVE_DOWN;

        //place square in the world
        placeSquare();

        //point our forward direction backwards
        this.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));

        //assign target rotation to forward local so we roll in that direction
        targetRotation = playerCube.transform.localRotation * Quaternion.Euler(new Vector3(90, 0, 0));

        //cache target position to a stepSize ahead of current in directon we are moving
        targetPosition = this.transform.position + (stepSize * -Vector3.forward);
    }

    /// <summary>
    /// Called before the parent moves, so the square lands on the cell being left.
    /// </summary>
    void placeSquare()
    {
        //make a new instance of the square prefab
        GameObject square = GameObject.Instantiate(squarePrefab, null);

        //set its y value above the ground a bit (so it doesn't fight the ground for spot)
        Vector3 position = this.transform.position;
        // Fixed world height, so it ignores the parent's y, including any squash offset.
        position.y = 0.05f;
        square.transform.position = position;

        //turn off the instructions gameObject
        instructions.SetActive(false);

        //change pitch of movingSpeaker a bit based off direction facing
        switch (currentMoveState)
        {
            // Each direction has its own base pitch with a random shift of ±0.025, so repeated
            // steps in one direction sound slightly different.
            case (eMoveState.MOVE_LEFT):
                //some random is added to each to make each sound a bit different
                myMovingSpeaker.pitch = 1.1f + Random.Range(-0.025f, 0.025f);
                break;

            case (eMoveState.MOVE_RIGHT):
                myMovingSpeaker.pitch = 1.0f + Random.Range(-0.025f, 0.025f);
                break;

            case (eMoveState.MOVE_UP):
                myMovingSpeaker.pitch = 1.2f + Random.Range(-0.025f, 0.025f);
                break;

            case (eMoveState.MOVE_DOWN):
                myMovingSpeaker.pitch = 0.9f + Random.Range(-0.025f, 0.025f);
                break;
        }

        //play the clip
        myMovingSpeaker.Play();
    }

    //do a jump action
    void jump()
    {
        //set state
        currentMoveState = eMoveState.JUMP;

        //store jump force
        currentJumpForce = this.jumpImpulse;

        //start height at 0 - so we rise at jumpImpulse units per second
        height = 0;
    }

    /// <summary>
    /// Starts the squash at its largest value, and the LAND state reduces it back to 0.
    /// </summary>
    void land()
    {
        //do a thud sound when the cube lands
        myLandingSpeaker.Play();

        //squash on landing
        currentSquashAmount = squashFactor;

        //change states
        currentMoveState = eMoveState.LAND;
    }
}
