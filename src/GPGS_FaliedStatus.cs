public enum GPGS_FaliedStatus
{
    RETRYING,
    SUCCESSFUL_EARLIER
}
