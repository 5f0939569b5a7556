/*
 * Sets up and blends a two-texture sky: the Init methods put the first sprite on the renderer and
 * both sprite textures into the material, then SetCurrentBlend changes only the material's _Fade
 * value.
 */
using UnityEngine;

public class ChangeSky : MonoBehaviour 
{
	public Material SkyMaterial;
	public SpriteRenderer SkyRender;
	public float ChangeSkyAt = 0.7f;
	
	public void SetCurrentBlend(float blend) 
	{
		SkyMaterial.SetFloat("_Fade", blend);
	}

	public void InitSkyAt(Sprite SkyToSetFirst, Sprite SkyToSetSecond, float blendStart)
	{
		SkyRender.sprite = SkyToSetFirst;
		SkyMaterial.SetTexture("_MainTex", SkyToSetFirst.texture);
		SkyMaterial.SetTexture("_MainTex2", SkyToSetSecond.texture);
		SkyMaterial.SetFloat("_Fade", blendStart);
	}

	/// <summary>
	/// Same as InitSkyAt with a starting fade of zero.
	/// </summary>
	public void InitCurrentSky(Sprite SkyToSetFirst, Sprite SkyToSetSecond)
	{
		SkyRender.sprite = SkyToSetFirst;
		SkyMaterial.SetTexture("_MainTex", SkyToSetFirst.texture);
		SkyMaterial.SetTexture("_MainTex2", SkyToSetSecond.texture);
		SkyMaterial.SetFloat("_Fade", 0f);
	}
}
