/// <summary>
/// One ad source that the ad mediation loads from and shows, by its id, impression count and priority.
/// </summary>
public interface IAdsCompany { }
