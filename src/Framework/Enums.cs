/// <summary>
/// Named constants for how a dialogue graph ends, image tag kinds, and environment and
/// player-attribute keys.
/// </summary>
public enum EndType
{
    fadeout = 0,
    black = 1,
    none = 2,
    Action = 3,
    playNextNow = 4,
    pause = 5,
}

public enum imgTag
{
    avatar = 0,
    cg = 1,
    background = 2,
}

namespace Framework
{
    public enum Environment
    {
        Date = 0,
    }

    public enum PlayerAttribute
    {
        sanity = 0,
    }
}
