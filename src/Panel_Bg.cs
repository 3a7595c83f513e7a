/*
 * Animates the shader float "_Distance" on bgMat between 0 and 0.003 in steps of 0.0002 per frame.
 * ChangeEffect0 ramps the value up, ChangeEffect1 ramps it down, and SetDefaultMat starts the ramp
 * down when the value is not already 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_Bg : MonoBehaviour {

    public Image img_bg;
    public Material bgMat;
    private float changeNum = 0f;
    private bool change0 = false;
    private bool change1 = false;

    void Awake()
    {

    }

    // Use this for initialization
    void Start () {
        bgMat.SetFloat("_Distance", changeNum);
    }
	
	// Update is called once per frame
	void Update () {

        // Starting one direction clears the other, so at most one flag is set.
        if(change0)
        {
            // From 0, reaching 0.003 takes about 15 frames, since 0.003 / 0.0002 = 15. The clamp
            // absorbs any float overshoot.
            changeNum += 0.0002f;
            if(changeNum >= 0.003)
            {
                changeNum = 0.003f;
                change0 = false;
            }

            bgMat.SetFloat("_Distance", changeNum);
        }

        if(change1)
        {
            changeNum -= 0.0002f;
            if(changeNum <= 0f)
            {
                changeNum = 0;
                change1 = false;
            }

            bgMat.SetFloat("_Distance", changeNum);
        }
    }

    public void SetDefaultMat()
    {
        // Does nothing when the value already rests at 0.
        if (changeNum != 0f)
            ChangeEffect1();
    }

    public void ChangeEffect0()
    {
        change0 = true;
        change1 = false;
    }

    public void ChangeEffect1()
    {
        change1 = true;
        change0 = false;
    }
}
