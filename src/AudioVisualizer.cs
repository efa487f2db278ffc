using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.CrossPlatformInput;
/// <summary>
/// Builds two rows of cubes at start, then each physics tick scales them from the audio spectrum,
/// recolours them and sometimes reverses their direction.
/// </summary>
public class AudioVisualizer : MonoBehaviour
{
    //Gui
    public float asdPossibility = .00001f;
    public bool asdModeOn = false;
    //The 'number of objects'-slider
    public float numberOfObjects = 20;
    public GameObject[] cubes1; //All the cubes in the scene
    public GameObject[] cubes2; //All the tagged in the scene
    public float size;  //Total size of the cubes
    public int kokoKerroin; //The height of the "waves" that the cube creates when getting amplitude-boosted 
    public float offSet;    //how much you want it to move off to the sides of the screen

    public float speed = 50;  //How fast you want the cube to move
    public float update; //How quickly you want the amplitude-boost to go to the target
    public Material mat;    //The material to be applied to the cubes   

    public bool ChangeColour = true;    //Changing the colour as the Amplitude changes

    public float r;
    public float g;
    public float b;    //The color of the cube  However much goes to red, green or blue
    private GameObject prefab;  //The cube-prefab, that makes the cubes
    private GameObject[,] allCubes;  //The two dimensional Array that contains the stationary cubes

    private Vector3 previousScale;   //The amplitude-boost is done using the 'Lerp'-function, which uses the cube's previous scale. This scale is assigned to that value- holder variable.

    private bool stretching = true;  //Whether the cube should go up, because of amp. boost, or just grow from the bottom.

    private float topCubePosition; //Mainly used in placement of the cube on the ceiling

    private float[,] verticalSizeY;   //Used in the growing of each cube, if 'stretching' = false
    private float leftEdge;    //Left edge of the camera
    private float rightEdge;   //right edge of the camera

    private float gap; //the width of the cube
    private float edgeHeightOffSet;    //Height offset for the cubes

    private int startingCounter = 2;    //In the beginning, it looks nice, when 1+ cubes start moving
    private int counter;        //"Debouncer". Used in spawning more cubes



    private bool starting;  //For the original animation of cubes moving, we need to know, when the original amount of cubes starts.

    void Start()
    {
        GameObject.Find("Loading1").GetComponent<Text>().enabled = false;
        GameObject.Find("Loading").GetComponent<Text>().enabled = true;
        Screen.fullScreen = true;       //Should be already, just to make sure
        Application.targetFrameRate = 60;   //Driving the game with 60 fps. Just in case the environment doesn't have high refresh rate.

        GameObject.Find("Main Camera").GetComponent<BloomAndFlares>().enabled = false;  //Replacement to native Unity Bloom script, as the native one causes crashes on some devices.


        if (GameObject.Find("Savepoint").GetComponent<SaveScript>().getSettings()[5] == 1f)    //Used for 'bloom' setting
        {
            GameObject.Find("Main Camera").GetComponent<BloomAndFlares>().enabled = true;
        }

        float cameraHalf = Camera.main.fieldOfView / 2;   //Reading the camera's field of view
        float otherSides = 90 - cameraHalf; //Other two angle


        float distance = Mathf.Abs(transform.position.z);   //Reading the distance between the cubes and camera

        // Half-width of the view at this distance, since sin(a)/sin(90-a) equals tan(a). With a 60
        // degree field of view at distance 10 it comes to about 5.77.
        float cameraWidth = (distance * Mathf.Sin(cameraHalf * Mathf.Deg2Rad) / Mathf.Sin(otherSides * Mathf.Deg2Rad));  //With math, reading the width of the camera's view
        float newCameraWidth = 2 * cameraWidth + 2 * offSet;    //adding the offset to the width
        numberOfObjects = (int)numberOfObjects;     //Whole cubes only: the loops, allCubes and the names below all use this count
        // The spacing is also the cube width that EdgeMovingScript sets, so the cubes touch edge
        // to edge across the widened view.
        gap = newCameraWidth / numberOfObjects;     //Assigning the gap between the cubes to have equal distance between them to one another



        prefab = GameObject.Find("Savepoint").GetComponent<SaveScript>().getEdgeComponent();   //Reading the cube-prefab
        edgeHeightOffSet = prefab.GetComponent<EdgeMovingScript>().getOffset();     //Reading the offset from the cubes
        ChangeColour = prefab.GetComponent<EdgeMovingScript>().getBooleans()[0];    //Reading if changecolour is on
        stretching = prefab.GetComponent<EdgeMovingScript>().getBooleans()[1];      //Reading if stretching is on


        for (int i = 0; i < numberOfObjects; i++)   //Adding the amound of cubes in
        {
            mat.color = new Color(r, g, b);     //Giving the cube a material, and colours


            Vector3 position = new Vector3(i * gap, 0, 0);  //Assigning a position to the bottom cubes

            GameObject anObjectGroup = Instantiate(prefab, position, Quaternion.identity); //Spawning the bottom cubes
            anObjectGroup.tag = "cube1";
            // The name "index/count/side" is parsed again by EdgeMovingScript and by FixedUpdate,
            // so this format must stay identical in all three places.
            anObjectGroup.gameObject.name = (i + 1) + "/" + numberOfObjects + "/" + 0;  //Giving the cubes a name, listing their position, amount of objects, and whether it's top or bottom 
            EdgeMovingScript meScript = anObjectGroup.AddComponent<EdgeMovingScript>(); //Putting the offset, objects and speed in a script, attached to the cube
            meScript.giveParameters(offSet, numberOfObjects, speed);
        }

        // The name index is i - 10 + 1, so names still run from 1 to the count, as the neighbour
        // lookup in EdgeMovingScript needs.
        for (int i = 10; i < numberOfObjects + 10; i++) //Same as above, but for the top cubes. They start at 10, because otherwise 1 or 2 top cubes would be spawned around the same place, and you'd see them clung together in the middle of the screen.
        {
            // The top row sits one half-width above this object, so the rows are placed from the
            // view width and not from the view height.
            topCubePosition = transform.position.y + cameraWidth;


            Vector3 position = new Vector3(i * gap, topCubePosition, 0);    //Now we are applying the height


            GameObject anObjectGroup = Instantiate(prefab, position, Quaternion.Euler(0, 0, 180));   //Spawning the top cubes
            anObjectGroup.tag = "cube2";
            anObjectGroup.gameObject.name = (i - 10 + 1) + "/" + numberOfObjects + "/" + 1; //Same as above, but '1' represents topcucbe
            EdgeMovingScript meScript = anObjectGroup.AddComponent<EdgeMovingScript>();
            meScript.giveParameters(offSet, numberOfObjects, speed);

        }

        // FindGameObjectsWithTag makes no promise about order, so a column may pair a bottom cube
        // with a top cube that has a different index. Neither array may be shorter than
        // numberOfObjects.
        allCubes = new GameObject[2, (int)numberOfObjects];
        verticalSizeY = new float[2, (int)numberOfObjects];
        cubes1 = GameObject.FindGameObjectsWithTag("cube1");
        cubes2 = GameObject.FindGameObjectsWithTag("cube2");

        for (int i = 0; i < numberOfObjects; i++)
        {
            allCubes[0, i] = cubes1[i];
            allCubes[1, i] = cubes2[i];
            verticalSizeY[0, i] = verticalSizeY[1, i] = 1f;
        }
        update = GameObject.Find("Savepoint").GetComponent<SaveScript>().getSettings()[4];  //Reading the update-setting

        // Settings index 2 turns random direction swaps on, index 4 is the lerp speed and index 5
        // is bloom.
        if (GameObject.Find("Savepoint").GetComponent<SaveScript>().getSettings()[2] == 1) //Using asd-mode
        {
            asdModeOn = true;
        }
        else
        {
            asdModeOn = false;              //Not using asd-mode
        }
    }

    /// <summary>
    /// Called by SendMessage from EdgeMovingScript when cubes from opposite rows touch. With
    /// kokoKerroin 10 and update 5, size drops by 6 and is floored at 0.
    /// </summary>
    public void DecreaseSize()  //This is called, when a side is stepped
    {
        // kokoKerroin * 3 is integer math before the division by the float. If update is 0 this
        // gives infinity and size goes to 0.
        size = Mathf.Max(0, size - kokoKerroin * 3 / update);   //If the amp. boost multiplier drops below 0 -> drop it back to zero, and let update-setting handle the boost


    }

    void Update()
    {
        if (!Screen.fullScreen)
        {
            Screen.fullScreen = true;           //Just making sure in case.
        }
    }

    void FixedUpdate()
    {
        // Asking for 1024 bins keeps index i inside the array only while numberOfObjects is at
        // most 1024.
        float[] spectrum = AudioListener.GetSpectrumData(1024, 0, FFTWindow.Hamming);   //Reading an array of amplitudes
        float rnd = UnityEngine.Random.value;   //little random between 0 and 1

        for (int i = 0; i < numberOfObjects; i++)   //Going through the cubes
        {
            for (int j = 0; j < 2; j++)     //Going through each side top/bot -cube
            {
                if (stretching)     //If we chose to stretch the cube
                {
                    previousScale = allCubes[j, i].transform.localScale;         //Assigning the "Lerp"-function's parameter

                    // Lerp moves a fraction fixedDeltaTime * update of the way toward the target.
                    // With 0.02 and 5 that is 10% per tick, and a value of 1 or more jumps
                    // straight to it.
                    previousScale.y = Mathf.Lerp(previousScale.y, spectrum[i] * size, Time.fixedDeltaTime * update);    //Interpolating the amplitude to a smoother curve, speeding towards the max
                    // Field 2 of the name is "0" for the bottom row and "1" for the top.
                    if (allCubes[j, i].name.Split("/".ToCharArray())[2] == "0")   //For the bottom cube -  To stretch to only upwards from the edge of the screen
                    {
                        // Because the scale grows around the centre, moving the centre by half the
                        // height keeps the outer edge fixed at the screen edge.
                        allCubes[j, i].transform.position = new Vector3(allCubes[j, i].transform.position.x, previousScale.y / 2 - edgeHeightOffSet, 0);
                    }
                    else        //For the top cubes
                    {
                        allCubes[j, i].transform.position = new Vector3(allCubes[j, i].transform.position.x, topCubePosition + edgeHeightOffSet - previousScale.y / 2, 0);
                    }
                    allCubes[j, i].transform.localScale = previousScale;    //Aply it to the cube
                }
                else        //If you don't want the stretching, and just want the cube to grow from the edges.
                {
                    verticalSizeY[j, i] = Mathf.Lerp(verticalSizeY[j, i], spectrum[i] * size, Time.fixedDeltaTime * update);    //Same as above
                    if (allCubes[j, i].name.Split("/".ToCharArray())[2] == "0")
                    {
                        allCubes[j, i].transform.position = new Vector3(allCubes[j, i].transform.position.x, verticalSizeY[j, i] - edgeHeightOffSet, 0);
                    }
                    else
                    {
                        allCubes[j, i].transform.position = new Vector3(allCubes[j, i].transform.position.x, topCubePosition + edgeHeightOffSet - verticalSizeY[j, i], 0);
                    }
                }
                if (ChangeColour)   //If you chose to change colours
                {
                    Renderer rend = allCubes[j, i].GetComponent<Renderer>();    //Switching the color according to the amplitude, by altering the Hue value in HSL
                    // Without stretching the scale never changes, so the colour follows the grow value.
                    rend.material.color = LengthToRGB(stretching ? allCubes[j, i].transform.localScale.y : verticalSizeY[j, i], size / 5);
                }

                // The same rnd is used for every cube in the tick, so a swap reverses all cubes
                // together. The starting flag also reverses every cube it reaches before it is
                // cleared.
                if ((rnd < asdPossibility && asdModeOn) || starting) //If it is time for a switcharoo
                {
                    allCubes[j, i].GetComponent<EdgeMovingScript>().changeSpeed();  //Switching the direction
                    // It clears after the first cube, so only cube [0,0] reverses on a starting
                    // tick.
                    starting = false;                           //Only in the beginning to show original
                }

            }

        }
        // Here counter is 1 and is not increased, so this branch runs on startingCounter ticks in
        // a row. After that counter%20 == 1 adds one boost.
        if ((counter % 5) == 1 && startingCounter != 0) //Giving the cubes a little leeway into spawning, and seeing an original animation
        {
            startingCounter--;      //For initialization- only once
            starting = true;    //Open original animation test
        }
        else    //Otherwise
        {
            // A boost happens each time counter passes 1, 21, 41 and so on, which is about every
            // 20 ticks.
            if (counter % 20 == 1) //Every now and then
            {
                size += kokoKerroin; //Amplitude-boosting, by increasing the max target of the amplitude of the cubes
                counter++;      //Debouncer
            }
            else if (counter == 1000)    //Resetting cycle
            {
                counter = 0;
            }
            else    //If no condition statements are met..
            {
                counter ++;   //Just moving on to the next Physics-tick
            }
        }
        
    }

    /// <summary>
    /// Maps height to a visible wavelength from 380 to 780 nm and then to RGB. At half of
    /// maxHeight, L is 580, which gives yellow (1,1,0).
    /// </summary>
    private Color LengthToRGB(float height, float maxHeight)    //Function, that uses wavelength --> hue --> RGB to calculate target gradient colour for the cubes
    {


        float r = 0f;
        float g = 0f;
        float b = 0f;
        // With height 0, L is 380, which gives magenta (1,0,1). Heights at or above maxHeight give
        // red.
        float L = height / maxHeight * 400f + 380f;
        if (L < 440f)
        {
            r = -(L - 440f) / (440f - 380f);
            g = 0f;
            b = 1f;
        }
        else if (L < 490f)
        {
            r = 0f;
            g = (L - 440f) / (490f - 440f);
            b = 1f;
        }
        else if (L < 510f)
        {
            r = 0f;
            g = 1f;
            b = -(L - 510f) / (510f - 490f);
        }
        else if (L < 580f)
        {
            r = (L - 510f) / (580f - 510f);
            g = 1f;
            b = 0f;
        }
        else if (L < 645f)
        {
            r = 1f;
            g = -(L - 645f) / (645f - 580f);
            b = 0f;
        }
        else if (L < 780f)
        {
            r = 1f;
            g = 0f;
            b = 0f;
        }
        else
        {
            r = 1f;
            g = 0f;
            b = 0f;
        }

        return new Color(r, g, b);
    }
}
