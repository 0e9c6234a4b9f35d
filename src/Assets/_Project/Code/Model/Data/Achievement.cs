/*
 * Holds one achievement's unlock and reporting flags and saves them as a dot-separated
 * "id.unlocked.reported" string, which the loading constructor reads back. Label and Description
 * are looked up in StringManager, with generated fallback text when no entry exists. Every unlock
 * is reported to game services straight away.
 */
using System;
using System.Text;

[Serializable]
public class Achievement : IAppendable
{
    private const char SaveSeparator = '.';

    public string id;
    public bool unlocked;
    public bool reportedToServices;

    public Achievement() { }

    /// <summary>
    /// An empty or null string leaves the defaults (id null, both flags false). Otherwise three
    /// parts are read: "7.1.0" gives id "7", unlocked true, reported false, and any value other
    /// than "1" reads as false.
    /// </summary>
    public Achievement(string loadString)
    {
        if (string.IsNullOrEmpty(loadString))
        {
            return;
        }

        string[] values = loadString.Split(SaveSeparator);
        id = values[0];
        unlocked = values[1] == "1";
        reportedToServices = values[2] == "1";
    }
    
    public string Label
    {
        get
        {
            if (StringManager.Has("achiev_label_" + id))
            {
                return StringManager.Get("achiev_label_" + id);
            }
            else
            {
                return "Achiev " + id;
            }
        }
    }

    public string Description
    {
        get
        {
            if (StringManager.Has("achiev_desc_" + id))
            {
                return StringManager.Get("achiev_desc_" + id);
            }
            else
            {
                return "Achiev " + id + " desc";
            }
        }
    }

    /// <summary>
    /// Writes the same three fields in the same order that the loading constructor reads them.
    /// </summary>
    public StringBuilder AppendTo(StringBuilder builder) //0.0.0
    {
        builder.Append(id).Append(SaveSeparator);
        builder.Append(unlocked.ToBitString()).Append(SaveSeparator);
        builder.Append(reportedToServices.ToBitString());

        return builder;
    }

    /// <summary>
    /// Returns true only on the first unlock, so callers can react exactly once.
    /// </summary>
    public bool TryUnlocking()
    {
        if (unlocked)
        {
            return false;
        }

        Unlock();

        return true;
    }

    public void Unlock()
    {
        unlocked = true;
        TryReportToGameServices();
    }

    public void TryReportToGameServices()
    {
        string bundleId = GameServices.GetAchieveBundleId(id);

        GameServices.ReportAchiev(bundleId);
    }
}
