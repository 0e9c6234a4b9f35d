public enum DriveType
{
    RWD,
    FWD,
    AWD
}
