using UnityEngine;
using UnityEngine.UI;


public class SliderScriptED : MonoBehaviour
{
    //Minimum value of the slider
    public float min;
    //Maximum value of the slider
    public float max;

    //Link to parent object
    private GameObject buildCenter;
    
    //Link to attached slider
    private GameObject slider;

    private void Awake()
    {
        //Find slider, parent
        slider = gameObject;
        buildCenter = GameObject.Find("BuildCenter");

        //Set min and max values of the slider
        min = buildCenter.transform.position.y;
        // The same range as SliderScript. SetBlockOnTopED later raises max to the height of the
        // highest block.
        max = 6f;
        slider.GetComponent<Slider>().minValue = min;
        slider.GetComponent<Slider>().maxValue = max;
    }

    private void Update()
    {
        // During step 22, moving the slider below max - 3 advances the tutorial. With max at 6 the
        // threshold is 3; it moves with max.
        if(GameObject.Find("Game Controller").GetComponent<EDcommander>().dialogTurn == 22 )
        {
            if (slider.GetComponent<Slider>().value < max - 3)
            {
                GameObject.Find("Game Controller").GetComponent<EDcommander>().Unlock22();
            }
        }
        //Move build center to the height given by the slider value
        Vector3 transf = new Vector3(
            buildCenter.transform.position.x,
            slider.GetComponent<Slider>().value,
            buildCenter.transform.position.z
        );
        //Transform
        buildCenter.transform.position = transf;
    }

    /// <summary>
    /// Tells CameraMovement whether the slider is being dragged. Each call overwrites isSlider with
    /// the given value.
    /// </summary>
    public void Click(bool isSlider)
    {
        //Tell the camera whether the slider is in use
        if (isSlider)
        {
            buildCenter.GetComponent<CameraMovement>().isSlider = true;
        }

        if (!isSlider)
        {
            buildCenter.GetComponent<CameraMovement>().isSlider = false;
        }
    }
}
