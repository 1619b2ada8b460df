/// <summary>
/// Sound-effect identifiers in two numbered groups: button and level-button sounds use 0-4, while
/// camera, ball, terrain, spring, portal, conveyor, ice, world, card, undo and restart sounds start
/// at 200.
/// </summary>
public enum ESFXType
{
    ButtonSelect = 0,
    ButtonClick = 1,
    ButtonInvalid = 2,
    LevelButtonSelect = 3,
    LevelButtonClick = 4,
    CameraIntro = 200,
    CameraOutro = 201,
    EndConfetti = 202,
    BallRollHit = 203,
    BallAirHit = 204,
    BallRollover = 205,
    BallWallBounce = 206,
    BallFallShort = 207,
    BallFallAbyss = 208,
    EndEnter = 209,
    SandStop = 210,
    SandLaunch = 211,
    QuicksandSwallow = 212,
    WaterSplash = 213,
    SpringSmall = 214,
    SpringLarge = 215,
    PortalEnter = 216,
    PortalExit = 217,
    Conveyor = 218,
    IceSlide = 219,
    WorldComplete = 220,
    CardSelect = 221,
    CardClick = 222,
    CardRemove = 223,
    CardInvalid = 224,
    Undo = 225,
    Restart = 226
}
