/*
 * Serializable template grouping sub-part sockets by upgrade type; GetSockets returns the sockets
 * of the first group matching the given type.
 */
using System;

[Serializable]
public class SubPartTemplate
{
    [Serializable]
    public class SocketGroup
    {
        public UpgradeType upgradeType;
        public Socket[] sockets = new Socket[0];
    }

    [Serializable]
    public class Socket
    {
        public SubPartType type;
        public int requiredLevel;
    }

    public SocketGroup[] socketGroups = new SocketGroup[0];

    public Socket[] GetSockets(UpgradeType upgradeType)
    {
        SocketGroup group = Array.Find(socketGroups, g => g.upgradeType == upgradeType);
        // A missing group yields an empty array rather than null.
        return group != null ? group.sockets : new Socket[0];
    }
}
