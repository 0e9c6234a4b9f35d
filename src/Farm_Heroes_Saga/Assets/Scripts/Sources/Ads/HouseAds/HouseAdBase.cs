/*
 * Base for house ads: Init builds a hidden canvas holding a clickable image, LoadAd posts a form
 * to serverUrl and turns the returned image into the ad sprite, and ShowAd and HideAd toggle the
 * canvas. Outcomes reach listeners through the loaded, clicked and error events, and hiding clears
 * the loaded flag, so each load is shown once.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HouseAdBase : MonoBehaviour
{
	public string serverUrl;
	public string zoneid;

	protected HauseAdType hauseAdType;
	protected Canvas canvas;
	protected RectTransform rect;

	private Image adImage;

	public bool isLoaded { get; private set; }

	public event Action OnClicked;
	public event Action OnClosed;
	public event Action OnLoaded;
	public event Action<string> OnError;

	/// <summary>
	/// Must run before LoadAd and ShowAd, which use the image and canvas it creates.
	/// </summary>
	public virtual void Init()
	{
		GameObject canvasObject = new GameObject("HouseAd" + hauseAdType);
		canvasObject.transform.SetParent(transform);
		canvas = canvasObject.AddComponent<Canvas>();
		canvasObject.AddComponent<CanvasScaler>();

		GameObject ad = new GameObject("ad");
		ad.transform.SetParent(canvas.transform);
		rect = ad.AddComponent<RectTransform>();
		adImage = ad.AddComponent<Image>();
		ad.AddComponent<Button>().onClick.AddListener(Clicked);

		// The canvas starts hidden until ShowAd reveals it.
		canvasObject.SetActive(false);
	}

	protected void LoadAd(WWWForm form)
	{
		// Cleared first, so isLoaded stays false if the request fails.
		isLoaded = false;
		if (string.IsNullOrEmpty(serverUrl))
		{
			Error("No house ad server");
			return;
		}
		StartCoroutine(Download(new WWW(serverUrl, form)));
	}

	private IEnumerator Download(WWW request)
	{
		// Yielding the WWW waits until the request finishes.
		yield return request;

		if (!string.IsNullOrEmpty(request.error))
		{
			Error(request.error);
			yield break;
		}

		Texture2D picture = request.texture;
		// The sprite covers the whole texture with a centered pivot at 100 pixels per unit.
		adImage.sprite = Sprite.Create(picture, new Rect(0, 0, picture.width, picture.height), new Vector2(0.5f, 0.5f), 100f);
		isLoaded = true;
		if (OnLoaded != null)
			OnLoaded();
	}

	protected void ShowAd()
	{
		if (!isLoaded)
		{
			Error("No house ad loaded");
			return;
		}
		canvas.gameObject.SetActive(true);
	}

	protected void HideAd()
	{
		canvas.gameObject.SetActive(false);
		isLoaded = false;
	}

	private void Clicked()
	{
		if (OnClicked != null)
			OnClicked();
	}

	private void Error(string message)
	{
		if (OnError != null)
			OnError(message);
	}
}
