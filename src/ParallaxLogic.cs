using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shifts each background along x by the camera's x movement times that layer's scale, taken from
/// -z.
/// </summary>
public class ParallaxLogic : Singleton<ParallaxLogic> {

    public Transform cam;
    Vector3 previousCamPos;
    public bool CanParallax;
    public List<Transform> backgrounds = new List<Transform>();
    List<float> parallaxScales = new List<float>();
    public float smoothing = 1f; // how smooth the parallax is going to be. Make sure to set this above 0

    void Start ()
    {

        if(cam == null)
            cam = UnityEngine.Camera.main.transform;
    }

    /// <summary>
    /// Must run before parallax is enabled, so previousCamPos starts at the camera and the scales
    /// match the current list.
    /// </summary>
    public void SetParallaxing()
    {
        // The 'previous frame' had the current frame's camera position
        previousCamPos = cam.position;

        // Assigning corresponding parallaxScales
        parallaxScales = new List<float>();
        for (int i = 0; i < backgrounds.Count; i++)
        {
            // The scale is -z. For example, z = 3 gives -3, so a 1-unit camera step right targets
            // a 3-unit shift right.
            parallaxScales.Add(backgrounds[i].position.z * -1);
        }

    }

    public void AddNewParalax(Transform newAdd)
    {
        backgrounds.Add(newAdd);
        // The scale is fixed from z at add time; later z changes are ignored.
        parallaxScales.Add(newAdd.position.z * -1);
    }

        void FixedUpdate()
    {
        if (!CanParallax) return;
        for (int i = 0; i < backgrounds.Count; i++)
        {
            // Any leftward camera step skips every layer, and previousCamPos still updates below,
            // so that movement is dropped rather than deferred.
            if (previousCamPos.x > cam.position.x) break;
            // The parallax is the opposite of the camera movement because the previous frame multiplied by the scale
            float parallax = (previousCamPos.x - cam.position.x) * parallaxScales[i];

            // Set a target x position which is the current position plus the parallax
            float backgroundTargetPosX = backgrounds[i].position.x + parallax;

           
          
            Vector3 backgroundTargetPos = new Vector3(backgroundTargetPosX, backgrounds[i].position.y, backgrounds[i].position.z);

            // Fade between current position and the target position using lerp
            backgrounds[i].position = Vector3.Lerp(backgrounds[i].position, backgroundTargetPos, smoothing * Time.fixedDeltaTime);
        }

        // Set the previousCamPos to the camera's position at the end of the frame
        previousCamPos = cam.position;
    }

}
