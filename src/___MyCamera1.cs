/*
 * MyCamera holds a static camera reference that MyCamera1.Start fills from its own object's
 * camera; ChooseCharacter.Awake reads it for its touch slider.
 */
using UnityEngine;

public class MyCamera : MonoBehaviour
{
    /// <summary>
    /// Static, so it keeps the last assigned camera until another MyCamera1 starts.
    /// </summary>
    public static Camera mycamera;
    public MyCamera()
    {
    }
}

public class MyCamera1 : MonoBehaviour
{



    // Use this for initialization
    void Start()
    {

        MyCamera.mycamera = gameObject.transform.camera;
    }

    public MyCamera1()
    {
    }
}
