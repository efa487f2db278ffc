using UnityEngine;
/// <summary>
/// Keeps one cube sliding sideways and wraps it past the screen edge so it lands next to its
/// neighbour in the row.
/// </summary>
public class EdgeMovingScript : MonoBehaviour
{
    public float speed;     //Parameters
    public float offset;
    public float heightOffset;

    public float numberOfCubes;

    private Rigidbody thisBody; //The cube's body

    private string separator;
    private float leftEdge;  //Left edge of camera
    private float rightEdge;    //right edge of camera

    private GameObject leftCube;    //The cube to the left
    private GameObject rightCube;   //The cube to the right

    private float[] IdAmount;       //Cube's info
    private float scale;        //Width of the cube


    private bool setUpBool;     //Making sure, that everything is set before running any function
    private bool moveRight;     //Direction of the movement

    public bool changeColour = true;        //Changing the colour
    public bool stretching = true;      //Stretching changing colour

    void Start()
    {
        thisBody = gameObject.GetComponent<Rigidbody>(); //Assigning the body

        // Only one push is given at Start, so the motion depends on the Rigidbody having no drag,
        // and changeSpeed reverses the velocity left over from it.
        thisBody.AddForce(new Vector3(speed, 0, 0));    //add force for movement

        // When speed is 0, moveRight keeps its default false.
        if (speed > 0)
        {
            moveRight = true;
        }
        else if (speed < 0)
        {
            moveRight = false;      //Assign move direction
        }


        float cameraHalf = Camera.main.fieldOfView / 2;   //Reading the camera's field of view
        float otherSides = 90 - cameraHalf; //Other two angle

        Vector3 cameraPos = Camera.main.transform.position; //Camera's position

        float distance = Mathf.Abs(cameraPos.z - transform.position.z);   //Reading the distance between the cubes and camera

        float cameraWidth = (distance * Mathf.Sin(cameraHalf * Mathf.Deg2Rad) / Mathf.Sin(otherSides * Mathf.Deg2Rad));  //With math, reading the width of the camera's view
        float newCameraWidth = 2 * cameraWidth + 2 * offset;    //Adding the offset

        // This must match AudioVisualizer's gap, because both use the same offset, count and
        // distance.
        scale = newCameraWidth / numberOfCubes;  //get the cube scale


        transform.localScale = new Vector3(scale, transform.localScale.y, transform.localScale.z);  //Apply scale

        leftEdge = cameraPos.x - (cameraWidth); //Edge of camera
        rightEdge = cameraPos.x + (cameraWidth);


        separator = "/";
        // This assumes the name "index/count/side" was set before Start, which happens after
        // Instantiate and before the next frame.
        string[] IdAmountHelper = gameObject.name.Split(separator.ToCharArray());   //Un-mangle the info in name

        IdAmount = new float[3];    //To float
        for (int i = 0; i < 3; i++)
        {
            IdAmount[i] = float.Parse(IdAmountHelper[i]);
        }

        if (IdAmount[0] == 1)   //First cube   
        {
            // The name is rebuilt from floats, so whole numbers become "20". The first and last
            // cubes point to each other so the row forms a ring.
            leftCube = GameObject.Find(IdAmount[1] + separator + IdAmount[1] + separator + IdAmount[2]);    //Last cube
            rightCube = GameObject.Find(IdAmount[0] + 1 + separator + IdAmount[1] + separator + IdAmount[2]);   //Next cube
        }
        else if (IdAmount[0] == IdAmount[1])    //Last cube
        {
            leftCube = GameObject.Find(IdAmount[0] - 1 + separator + IdAmount[1] + separator + IdAmount[2]);    //Second to last cube
            rightCube = GameObject.Find(1 + separator + IdAmount[1] + separator + IdAmount[2]); //First cube
        }
        else
        {
            leftCube = GameObject.Find(IdAmount[0] - 1 + separator + IdAmount[1] + separator + IdAmount[2]);    //Previous cube
            rightCube = GameObject.Find(IdAmount[0] + 1 + separator + IdAmount[1] + separator + IdAmount[2]);   //Next cube
            //Done for all other cubes
        }

        setUpBool = true;   //Setup is done
    }

    public bool[] getBooleans()     //get movement and change colour variables
    {
        bool[] saveChange = new bool[] { changeColour, stretching };
        return saveChange;
    }

    public float getOffset()        //get height offset
    {
        return heightOffset;
    }


    /// <summary>
    /// Any trigger object is also assumed to have a three-part name, or else the index [2] lookup
    /// throws.
    /// </summary>
    void OnTriggerEnter(Collider other)     //For crashing the cubes- the function for starting the game 
    {
        if (other.tag.Equals("Player"))
        {
            GameObject.Find("Savepoint").GetComponent<SaveScript>().songEnding(false);
        }
        if (setUpBool == true)  //Only after the setup is done
        {
            string[] otherIdAmountHelper = other.gameObject.name.Split("/".ToCharArray());  //Until the cube's name
            // Only a contact between the top and bottom rows shrinks the boost.
            if (float.Parse(otherIdAmountHelper[2]) != IdAmount[2])                         //If the other cube, that's colliding, is on opposite side
            {
                GameObject.FindWithTag("MainCamera").SendMessage("DecreaseSize");
            }
        }
    }
    /// <summary>
    /// Must be called right after Instantiate, before Start reads offset, numberOfCubes and speed.
    /// </summary>
    public void giveParameters(float Newoffset, float NewnumberOfObjects, float Newspeed)   //To give parameters before spawning sanely
    {                           //These are given by class "AudioVisualizer"
        offset = Newoffset;
        numberOfCubes = NewnumberOfObjects;
        speed = Newspeed;
    }
    public void changeSpeed()       //Turn to the other direction
    {                               //Needs to have speed in the other direction and the boolean changed
        thisBody.velocity = -thisBody.velocity;
        moveRight = !moveRight;
    }

    void Update()
    {
        if(moveRight == true)       //For moving right 
        {

            // A cube that leaves on one side is moved to one width before its right neighbour,
            // which has already wrapped ahead of it.
            if (transform.position.x > rightEdge + offset)      //When the cube passes the edgeline
            {
                transform.position = new Vector3(rightCube.transform.position.x - scale, transform.position.y, transform.position.z);     //Tweak the position according to the right hand cube's position
            }
        }
        else if (moveRight == false)    //Same but for moving left
        {
            if (transform.position.x < leftEdge - offset)
            {
                transform.position = new Vector3(leftCube.transform.position.x + scale, transform.position.y, transform.position.z);   
            }
        }
    }
}
