using UnityEngine;
using UnityEngine.U2D;

public class PixelPerfectCameraLoader : MonoBehaviour
{
    private const int THREE_HUNDRED_SIXTY = 360;
    private const int FOUR_HUNDRED = 400;

    private PixelPerfectCamera _pixelPerfectCamera;
    
    private int _ppY;
    private float _aspectRatio;

    // Start is called before the first frame update
    void Start()
    {
        _pixelPerfectCamera = GetComponent<PixelPerfectCamera>();
        _ppY = _pixelPerfectCamera.refResolutionY;
    }

    // Update is called once per frame
    void Update()
    {
        // Rechecked every frame so resizing the window or changing resolution switches the
        // reference height.
        _aspectRatio = (float)Screen.width / (float)Screen.height;
        _ppY = _pixelPerfectCamera.refResolutionY;
        // If the screen is already sized for 16:10...
        // ...but the pixel perfect is not for 16:10...
        if (_ppY != FOUR_HUNDRED && IsSixteenByTen())
        {
            _pixelPerfectCamera.refResolutionY = FOUR_HUNDRED;
        }
        // If the screen is sized for 16:9...
        // ...but the pixel perfect is not for 16:9...
        else if (_ppY != THREE_HUNDRED_SIXTY && IsSixteenByNine())
        {
            _pixelPerfectCamera.refResolutionY = THREE_HUNDRED_SIXTY;
        }
    }

    private bool IsSixteenByTen()
    {
        return (_aspectRatio > 1.5f && _aspectRatio <= 1.65f);
    }

    private bool IsSixteenByNine()
    {
        return (_aspectRatio > 1.65f && _aspectRatio <= 1.8f);
    }
}
