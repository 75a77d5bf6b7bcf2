using UnityEngine;
using UnityEngine.UI;

//! Script to setup the 3DUI Camera so it's rect matches a UI element on the canvas
public class c3DUICameraSetup : MonoBehaviour
{
    //! The canvas UI will be drawn to
    public  Canvas          m_Canvas;
    
    //! The rect for the Rect Transform UI element
    public  RectTransform   m_RectTransform;
    
    //! Width adjust
    public  float           m_AdjustWidth = -10.0f;

    //! OnEnable is called when the object becomes enabled and active.
    private void OnEnable() 
    {
        // Without a camera manager nothing is set up, and the camera keeps whatever state it had.
        if ( cUICameraManager.GetInstance() != null )
        {
            // ensure camera is enabled
            if ( cUICameraManager.GetInstance().Get3DUICamera() != null )
            {
                cUICameraManager.GetInstance().Get3DUICamera().enabled = true;
            }

            // setup camera
            Rect pixelRect = RectTransformUtility.PixelAdjustRect( m_RectTransform, m_Canvas );
            Rect canvasPixelRect = m_Canvas.pixelRect;
            float scale = m_Canvas.scaleFactor;

            // The viewport spans the full canvas height, and its width is the element's right edge
            // plus the adjust value, scaled to pixels. For example, with a canvas 1080 wide, xMax
            // 400, adjust -10 and scale 2, x is 540 - 810 = -270 and the width is 780.
            Rect cameraPixelRect = new Rect( ( canvasPixelRect.width / 2 ) - ( ( pixelRect.xMax - ( m_AdjustWidth / 2 ) ) * scale ),
            0.0f,
            ( pixelRect.xMax + m_AdjustWidth ) * scale,
            canvasPixelRect.height );
            
            cUICameraManager.GetInstance().Setup3DCamera( cameraPixelRect );
        }
    }
    
    //! This function is called when the behaviour becomes disabled or inactive.
    private void OnDisable() 
    {
        // disable ui camera
        if ( cUICameraManager.GetInstance() != null )
        {
            if ( cUICameraManager.GetInstance().Get3DUICamera() != null )
            {
                // Disabling the camera pairs with OnEnable, so the 3D view only renders while this
                // element is active.
                cUICameraManager.GetInstance().Get3DUICamera().enabled = false;
            }
        }
    }
}
