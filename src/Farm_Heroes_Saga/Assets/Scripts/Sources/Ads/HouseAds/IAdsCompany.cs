/// <summary>
/// One ad source that the ad mediation loads from and shows, by its id, impression count and priority.
/// </summary>
public interface IAdsCompany
{
	int ID { get; }
	int defaultImpression { get; }
	int defaultPriority { get; }
	bool isLoaded { get; }

	event System.Action<object, string> OnError;
	event System.Action<object> OnClose;
	event System.Action<object> OnShow;
	event System.Action<object> OnLoad;

	void Init();
	void Load();
	void Show();
	void Hide();
}
