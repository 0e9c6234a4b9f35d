/*
 * Turns a house ad into a full-screen interstitial and reports it through IAdsCompany events. Init
 * must run before Load. It builds the form that LoadAd sends and subscribes to the base class's
 * click, close, load and error events. It then adds a black backdrop and a top-right close button
 * to the canvas. Show and Hide call the base display methods, then raise OnShow or OnClose.
 */
using UnityEngine;
using UnityEngine.UI;

public class HouseAdInterstitial : HouseAdBase, IAdsCompany
{

	public int _id;
	public int _defaultImpression;
	public int _defaultPriority;

	private WWWForm message;

	public event System.Action<object, string> OnError;
	public event System.Action<object> OnClose;
	public event System.Action<object> OnShow;
	public event System.Action<object> OnLoad;

	public int ID
	{
		get
		{
			return _id;
		}
	}
	public int defaultImpression
	{
		get
		{
			return _defaultImpression;
		}
	}

	public bool isLoaded
	{
		get
		{
			return base.isLoaded;
		}
	}

	public int defaultPriority
	{
		get
		{
			return _defaultPriority;
		}
	}

	public void Init()
	{
		// Built once and reused by every Load; calling Load before Init passes a null form.
		message = CreateMessageToSend();
		hauseAdType = HauseAdType.Interstitial;
		OnClicked += adClicked;
		OnClosed += adClosed;
		OnLoaded += adLoaded;
		base.OnError += ErrorEvent;


		base.Init ();
		// canvas is touched only after base.Init has run.
		canvas.sortingOrder = 1002;

		canvas.gameObject.GetComponent<CanvasScaler>().uiScaleMode = UnityEngine.UI.CanvasScaler.ScaleMode.ScaleWithScreenSize;
		GameObject BG = new GameObject("BG");
		BG.transform.parent = canvas.transform;
		// Being the first child, the backdrop draws behind everything else on the canvas,
		// including the close button added next.
		BG.transform.SetAsFirstSibling();
		RectTransform BGrect = BG.AddComponent<RectTransform>();
		Image BGimg = BG.AddComponent<Image>();
		BGimg.color = Color.black;
		BGrect.anchoredPosition = new Vector2(0.0f,0.0f);
		BGrect.anchorMin = new Vector2(0.0f,0.0f);
		BGrect.anchorMax = new Vector2(1.0f,1.0f);

		GameObject Close = new GameObject("close");
		Close.transform.parent = canvas.transform;
		RectTransform Closerect = Close.AddComponent<RectTransform>();
		Image Closeimg = Close.AddComponent<Image>();
		Closeimg.sprite = Resources.Load<Sprite>("buttonX");
		Button Closebtn = Close.AddComponent<Button>();
		Closebtn.onClick.AddListener(adClosed);
		// With the default centre pivot, a 64-pixel button offset by -32 from the top-right anchor
		// sits flush in that corner.
		Closerect.anchoredPosition = new Vector2(-32,-32);
		Closerect.sizeDelta= new Vector2(64,64);
		Closerect.anchorMin = new Vector2(1,1);
		Closerect.anchorMax = new Vector2(1,1);


		rect.anchorMin = new Vector2(0.5f,0.5f);
		rect.anchorMax = new Vector2(0.5f,0.5f);
		rect.anchoredPosition = new Vector2(0.0f,0.0f);
		// Both anchors are at the centre, so sizeDelta is the real size: the screen's pixel size
		// when Init runs.
		rect.sizeDelta = new Vector2(Screen.width, Screen.height);
	}

	public void Load()
	{
		LoadAd(message);
	}

	public void Show()
	{

		ShowAd();
		if (OnShow != null)
		{
			OnShow(this);
		}
	}

	public void Hide()
	{
		HideAd();
		if (OnClose != null)
		{
			OnClose(this);
		}
	}

	/// <summary>
	/// A click ends the ad just as the close button does, so OnClose fires in both cases.
	/// </summary>
	public void adClicked()
	{
		Hide();
	}

	public void adClosed()
	{
		Hide();
	}

	public void adLoaded()
	{
		if (OnLoad != null)
		{
			OnLoad(this);
		}
	}

	public void ErrorEvent(string msg)
	{
		if (OnError != null)
		{
			OnError(this, msg);
		}
	}

	WWWForm CreateMessageToSend ()
	{
		WWWForm message = new WWWForm ();
		message.AddField ("zoneid", zoneid);

		return message;
	}
}
