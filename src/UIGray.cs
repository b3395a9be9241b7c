/*
 * Grays Images with one shared, lazily built Custom/UIGray material; Recovery restores the
 * default.
 */
using UnityEngine;
using UnityEngine.UI;
 
public static class UIGray
{
    static Material grayMat = null;
    
    private static Material GetGrayMat()
    {
        if (grayMat == null)
        {
            Shader shader = Shader.Find("Custom/UIGray");
            
            // Missing shader: null is returned, the image keeps the default material, and the next
            // call retries.
            if (shader == null)
            {
                Debug.Log("null");
                return null;
            }
            
            grayMat = new Material(shader);
        }

        return grayMat;
    }

    public static void SetUIGray(Image img)
    {
        img.material = GetGrayMat();
        img.SetMaterialDirty();
    }
 
    public static void Recovery(Image img)
    {
        img.material = null;
    }
}
