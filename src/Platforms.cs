public enum Platforms // each value is an index into SpawnManager.platforms
{
    PLATFORM_INIT = 0,
    PLATFORM_RESTING = 1,
    PLATFORM_ICE_BREAKING_CAVE = 11,
    PLATFORM_ICE_SPIKE_CAVE = 12
}
