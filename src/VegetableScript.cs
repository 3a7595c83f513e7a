using UnityEngine;

/// <summary>
/// Root of a cutting-board target: the image that takes the dropped vegetable and the shadow
/// that shows which vegetable belongs there.
/// </summary>
public class VegetableScript : MonoBehaviour
{
    public GameObject TargetImage0;
    public GameObject CutVegetableTargetItem;
}
