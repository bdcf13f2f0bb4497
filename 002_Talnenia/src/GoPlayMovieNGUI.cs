/*
 * Fades a full-screen NGUI texture over the logo and stays alive across scene loads until its dark
 * sequence finishes. Start swaps the background texture's material for a private copy, so changing
 * the "_clrBase" alpha affects only this object. Light fades that alpha from its current value to
 * zero. Dark fades it from transparent up to opaque, disables the logo texture, fades back down,
 * then clears itself and destroys its GameObject. Light and Dark each stop all running coroutines
 * first, and the bLight/bDark flags keep a repeated call from restarting a fade already underway.
 */
using UnityEngine;
using System.Collections;

public class GoPlayMovieNGUI: MonoBehaviour
{
	public UITexture _bgTex;
	public UITexture _LogoTex;

	public Material _bgTexMaterial;

	public bool bLight = false;//是否正在变亮
	public bool bDark = false;//是否正在变暗

	void Start()
	{
		DontDestroyOnLoad(gameObject);

		_bgTex.material.hideFlags = HideFlags.None;
		_bgTexMaterial = _bgTex.material;
		// The copy replaces the reference taken on the previous line, so later SetColor calls
		// change only this instance, and Clear can DestroyImmediate it without touching the
		// material the texture started with.
		_bgTexMaterial = (Material)Instantiate(_bgTex.material);
		_bgTexMaterial.hideFlags = HideFlags.None;
		_bgTexMaterial.mainTexture = _bgTex.material.mainTexture;
		_bgTex.material = _bgTexMaterial;
	}

	void OnDestroy()
	{
		//停止计时器
		StopAllCoroutines();
		Clear();
	}
	
	/// <summary>
	/// Safe to run more than once: every step is null-checked. After ToDark calls Clear, the
	/// OnDestroy call does nothing but stop coroutines.
	/// </summary>
	void Clear()
	{
		StopAllCoroutines();
		//取消绑定材质球
		if(_bgTex != null)
		{
			_bgTex.material = null;
		}
		_bgTex = null;
		//释放材质
		if(_bgTexMaterial != null)
		{
			Object.DestroyImmediate(_bgTexMaterial);
		}
		_bgTexMaterial = null;
		if(_LogoTex != null)
		{
			_LogoTex.enabled = true;
		}
		_LogoTex = null;
	}

	void OnApplicationQuit() 
	{
		StopAllCoroutines();
		StopCoroutine(ToLight());
		StopCoroutine(ToDark());
		Clear();
		Destroy(gameObject);
	}

	public void Light()
	{	
		if (bLight == false)
		{
			StopAllCoroutines();
			bDark = false;
			StartCoroutine("ToLight");
		}
	}

	public void Dark()
	{
		if (bDark == false)
		{
			StopAllCoroutines();
			bLight = false;
			StartCoroutine("ToDark");
		}
	}

	IEnumerator ToLight()
	{
		bLight = true;
		yield return 1;		
		
		Color color = _bgTexMaterial.GetColor("_clrBase");

		while (color.a > 0)
		{
			// At one unit per second, an alpha of 1 reaches zero in about one second; at 60 fps
			// each frame removes about 0.0167. The last step may overshoot below zero.
			color.a -= Time.deltaTime * 1;
			_bgTexMaterial.SetColor("_clrBase", color);
			yield return 1;
		}
		yield return 1;
		bLight = false;
	}
	IEnumerator ToDark()
	{
		bDark = true;
		yield return 1;
		
		Color color = Color.white;
		color.a = 0;
		while (color.a < 1.0f)
		{
			// At 0.5 per second, each half of the sequence takes about two seconds, so the whole
			// Dark fade runs close to four seconds.
			color.a += Time.deltaTime * 0.5f;
			_bgTexMaterial.SetColor("_clrBase", color);
			yield return 1;
		}
		
		//隐藏LogoTex
		_LogoTex.enabled = false;
		
		//加深
		while (color.a > 0)
		{
			color.a -= Time.deltaTime * 0.5f;
			_bgTexMaterial.SetColor("_clrBase", color);
			yield return 1;
		}
		
		yield return 1;
		bDark = false;
		yield return 1;
		// Releases the material copy before destroying the object.
		Clear();
		Destroy(gameObject);
	}

}
