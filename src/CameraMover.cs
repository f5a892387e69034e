using UnityEngine;

/// <summary>
/// Keeps the camera at a fixed offset from the object named PlayerController, easing toward it each
/// frame instead of snapping.
/// </summary>
public class CameraMover : MonoBehaviour
{
    //the target object/transfrom to follow - by moving this parent object, the camera will just follow it
    Transform myTarget;

    //offset the camera by this much from the target every frame
    Vector3 myOffset = new Vector3( -5, 5, -5 );

    //to store into during loop
    Vector3 targetPosition = Vector3.zero;

    //speed to follow - and factor per deltaTime multiplication
    float lerpFactor = 10.0f;

    //called first frame after awakening
    void Start()
    {
        //find the object called PlayerController and store it into the myTarget variable
       myTarget = GameObject.Find("PlayerController").transform;
    }

    /// <summary>
    /// With lerpFactor 10 at 60 fps the ratio is about 0.17, so each frame closes roughly a sixth
    /// of the gap. Below 10 fps the ratio passes 1 and Lerp clamps it, so the camera snaps.
    /// </summary>
    void Update()
    {
        //based off the target's current position plus an offset, calculate a new position
        //    adjust the target position by adding the offset vector - for the current frame
        //    datatype of elements in Vector3 are floats so this is just basic vector math
        targetPosition = myTarget.transform.position + myOffset;

        //then instead of snapping there:
        //-lerp between the current camera position and the target's
        //    lerp is a linear interpolation between two positions, based off a ratio
        //    that we compute based off lerpFactor and Time.deltaTime

        transform.position = Vector3.Lerp(this.transform.position, targetPosition, lerpFactor * Time.deltaTime);

        //Unity built-in math library function references
        //    https://docs.unity3d.com/ScriptReference/Vector3.Lerp.html
    }
}
