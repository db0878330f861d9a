public enum Avatars
{
    REGULAR_BOY,
    REGULAR_GIRL
}
