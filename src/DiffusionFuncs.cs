using UnityEngine;
using System;

/// <summary>
/// Clase interna que se comunica con el Plugin Diffusion
/// </summary>
public class DiffusionFuncs : MonoBehaviour {

	public Diffusion diffusion;
	private string ScreenShotPath;
	private bool takeHiResShot;

	public Action AfterScreen = null;

	public void Init() {
		// The Diffusion component must sit on this object or a child. Its events are sent to this
		// object.
		diffusion = GetComponentInChildren<Diffusion>();
		diffusion.eventReceiver = gameObject;
	}

	public void Share() {
		diffusion.Share();
	}

	public static string ScreenShotName() {
			return string.Format("{0}/DiffusionScreen.png",Application.persistentDataPath);
	}

	/// <summary>
	/// Capture runs in LateUpdate, so this frame's updates are done before the camera renders.
	/// </summary>
	void LateUpdate() {
	    if (takeHiResShot) {
	        Camera cam = Singleton<ExtraManager>.Instance.SSCameraToUse;
	        int width = cam.pixelWidth;
	        int height = cam.pixelHeight;
	        RenderTexture rt = new RenderTexture(width, height, 24);
	        // The camera draws into an offscreen texture of its own pixel size. ReadPixels reads
	        // from RenderTexture.active, so that is set first.
	        cam.targetTexture = rt;
	        Texture2D screenShot = new Texture2D(width, height, TextureFormat.RGB24, false);
	        cam.Render();
	        RenderTexture.active = rt;
	        screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
	        // Both targets are reset before the texture is destroyed, so the camera draws to the
	        // screen again.
	        cam.targetTexture = null;
	        RenderTexture.active = null;
	        Destroy(rt);
	        byte[] bytes = screenShot.EncodeToPNG();
	        Destroy(screenShot);
	        string filename = ScreenShotName();
	        System.IO.File.WriteAllBytes(filename,bytes);
	        Debug.Log(string.Format("Took screenshot to: {0}", filename));
			ScreenShotPath = filename;
			takeHiResShot = false;
			// The callback runs once, after the file is written, and is then cleared.
			if(AfterScreen != null) {
				AfterScreen();
				AfterScreen = null;
			}
	    }
	}

	/// <summary>
	/// AfterScreen se resetea, seteamos el path otra vez y la captura se hace en el siguiente LateUpdate
	/// </summary>
	/// <param name="TAfterScreen">Should be a delegate containing ShareScreenShot or not if its false</param>
	public void TakeScreenShot(Action TAfterScreen = null) {
		// The path is cleared so that sharing before the capture ends sends no old image.
		ScreenShotPath = string.Empty;
		AfterScreen = TAfterScreen;
		takeHiResShot = true;
	}

	public void ShareScreenShot(string message,string url) {
		diffusion.Share(message,url, ScreenShotPath);
	}

}
