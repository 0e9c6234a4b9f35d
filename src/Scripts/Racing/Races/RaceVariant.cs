/// <summary>
/// Race kinds. RaceManager skips tier bookkeeping for Debug, Tutorial, Brand and Versus and passes
/// every other kind to its tier.
/// </summary>
public enum RaceVariant
{
    Debug,
    Tutorial,
    Zone,
    Influence,
    Boss,
    Daily,
    Modified,
    Limited,
    Master,
    Brand,
    Versus
}
