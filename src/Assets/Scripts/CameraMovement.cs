using UnityEngine;
using UnityEngine.UI;

public class CameraMovement : MonoBehaviour
{
    #region CAMERA_PARAMETERS
    //offsets along axes
    private float xOffset;
    private float yOffset;
    //

    //positions of the mouse / finger
    private Vector3 startPos;
    private Vector3 promPos;
    private Vector3 prom2Pos;
    Vector2 f0start, f1start;
    //

    //sensitivity
    public float sensivityX;
    public float sensivityY;
    public float zoomSensivity;
    //

    //control permissions
    public bool isPush;
    public bool isPull;
    public bool isRotate;
    public bool isSlider;
    public bool isTranslate;
    public bool gameOver;
    //

    #endregion

    // for personal camera shot
    private void Awake()
    {
        // 360 degrees is more than any angle between two rotations, so this snaps the child
        // straight to this transform's rotation.
        transform.GetChild(0).transform.rotation = Quaternion.RotateTowards(transform.GetChild(0).transform.rotation, transform.rotation, 360);
    }

    void Update()
    {
        //reading controllers
        isPush = GameObject.Find("Push_control").GetComponent<Toggle>().isOn;
        isPull = GameObject.Find("Pull_control").GetComponent<Toggle>().isOn;
        isRotate = GameObject.Find("Rotate_control").GetComponent<Toggle>().isOn;

        //checking the broadcast on enabled
        if (isTranslate)
        {
            //disabling of all controllers, if the translation is enabled
            GameObject.Find("Rotate_control").GetComponent<Toggle>().isOn = false;
            GameObject.Find("Pull_control").GetComponent<Toggle>().isOn = false;
            GameObject.Find("Push_control").GetComponent<Toggle>().isOn = false;
            //
        }

        //manifestation of life, if the game does not go (selection of the movement of blocks, camera twisting, etc.)
        if (isPush == false && isPull == false && isRotate == false && isSlider == false && isTranslate == false && gameOver == false)
        {

            //the initial position of the mouse / finger
            if (Input.GetMouseButtonDown(0))
            {
                f0start = Vector2.zero;
                f1start = Vector2.zero;
                startPos = Input.mousePosition;
            }

            //rotate the camera
            if (Input.GetMouseButton(0))
            {
                //crawling the current and previous mouse positions
                prom2Pos = promPos;
                promPos = Input.mousePosition;

                //do not react to an instantaneous change
                if ((promPos - prom2Pos).magnitude <= 1) { return; }

                //calculate the offset along the axes between the current and the initial position of the mouse
                xOffset +=
                    (Input.mousePosition.x - startPos.x) * sensivityY ;
                yOffset += (Input.mousePosition.y - startPos.y) * sensivityX ;

                //do not allow to pass beyond the bounds of conventional boundaries
                yOffset = Mathf.Clamp(yOffset, -60f, 30f);

                //rotate the camera on these axes
                transform.rotation = Quaternion.Lerp(transform.rotation,
                Quaternion.Euler(-yOffset, xOffset, 0), 300 );

            }
            //
        }
        //
    }
}
