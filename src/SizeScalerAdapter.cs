/*
 * On Awake, compares the screen's height-to-width ratio with that of the CanvasScaler's reference
 * resolution. It sets matchWidthOrHeight to 0 (match width) or 1 (match height), and
 * useInverseLogic swaps the two. It needs a CanvasScaler on the same object and runs once only.
 */
using UnityEngine;
using UnityEngine.UI;

public class SizeScalerAdapter : MonoBehaviour
{
    public bool useInverseLogic;

    private void Awake()
    {
        var referenceResolutionX = GetComponent<CanvasScaler>().referenceResolution.x;
        var referenceResolutionY = GetComponent<CanvasScaler>().referenceResolution.y;

        float width = Screen.width;
        float height = Screen.height;
        // Example: a reference of 1080×1920 gives 1.778 and a 1080×2340 screen gives 2.167, so the
        // screen is taller and the normal logic matches width.
        float aspectRatioOfScreen =  height / width;
        float aspectRatioOfReference = referenceResolutionY / referenceResolutionX;
        if (useInverseLogic == false)
        {
            if (aspectRatioOfScreen > aspectRatioOfReference)//more high device's resolution
            {
                GetComponent<CanvasScaler>().matchWidthOrHeight = 0;
            }
            else//more wide device's resolution
            {
                // Equal ratios fall into this branch.
                GetComponent<CanvasScaler>().matchWidthOrHeight = 1;
            }
        }
        else
        {
            if (aspectRatioOfScreen > aspectRatioOfReference)//more high device's resolution
            {
                GetComponent<CanvasScaler>().matchWidthOrHeight = 1;
            }
            else//more wide device's resolution
            {
                GetComponent<CanvasScaler>().matchWidthOrHeight = 0;
            }
        }
    }
}
