/*
 * Component with an empty Update, so it adds nothing per frame.
 */
using UnityEngine;

public class CameraHandler : MonoBehaviour
{

    void Update()
    {
        
    }
}
