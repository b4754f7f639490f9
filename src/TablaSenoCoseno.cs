/*
 * Fills two shared arrays with the sine and cosine of each whole degree from 0 to 359, and
 * initSenCos must run before they are read.
 */
using UnityEngine;

public class TablaSenoCoseno
{
    public static float[] SenArray;
    public static float[] CosArray;

    private static bool hasInstanced = false;

    public static void initSenCos()
    {
        if (!hasInstanced)
        {
            SenArray = new float[360];
            CosArray = new float[360];
            for (int i = 0; i < 360; i++)
            {
                // The index is in degrees, so SenArray[90] is 1 and CosArray[180] is -1.
                SenArray[i] = Mathf.Sin(i * Mathf.Deg2Rad);
                CosArray[i] = Mathf.Cos(i * Mathf.Deg2Rad);
            }
            hasInstanced = true;
        }
    }


}
