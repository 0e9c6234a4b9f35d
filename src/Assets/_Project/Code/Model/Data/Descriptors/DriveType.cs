/// <summary>
/// Drive layouts a car can have; RWD is the only one.
/// </summary>
public enum DriveType
{
    RWD
}
