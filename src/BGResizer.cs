/*
 * Stretches this object's local X scale to one of four fixed widths chosen by the screen's
 * width-to-height ratio, leaving Y and Z unchanged; AndroidSettings calls it once at start after
 * forcing landscape.
 */
using UnityEngine;

public class BGResizer : MonoBehaviour
{
    public void BGResize()
    {
        float iPhone5 = 3.87f;
        float iPhoneX = 4.48f;
        float exynosTestDev = 4.62f;
        float huaweiTestDev = 4.8f;

        float ratio = (float)Screen.width / Screen.height;    // Ratio

        Debug.Log("Screen Height: " + Screen.height);
        Debug.Log("Screen Width: " + Screen.width);
        Debug.Log("Ratio: " + ratio);
        
        // Thresholds are checked in rising order, so the first bound the ratio fits wins:
        // 1920x1080 gives 1.78 and takes the first width, 2340x1080 gives about 2.17 and takes the
        // fourth, and above 2.23 the scale is not touched.
        if (ratio <= 1.8f)
        {
            Vector3 scaleChange = new Vector3(iPhone5, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
            gameObject.transform.localScale = scaleChange;
        }
        else if (ratio <= 2.1f)
        {
            Vector3 scaleChange = new Vector3(iPhoneX, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
            gameObject.transform.localScale = scaleChange;
        }
        else if (ratio <= 2.12f)
        {
            Vector3 scaleChange = new Vector3(exynosTestDev, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
            gameObject.transform.localScale = scaleChange;
        }
        else if (ratio <= 2.23f)
        {
            Vector3 scaleChange = new Vector3(huaweiTestDev, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
            gameObject.transform.localScale = scaleChange;
        }
    }

}
