//
// Conductores del juego
//
public enum ePlayerConductorType
{
    BikerMale = 0,
    SexyGirl, 
    Hogan, 
    GhostPumpkin
};

//
// Definición de los distintos entornos del juego
//
public enum eEnvironment
{
    Bridge = 0,
    City,
    Desert,
    DesertBridge,
    Field,
    Montain,
    Tunnel,
    /// <summary>
    /// All comes after the seven concrete environments, with the value seven.
    /// </summary>
    All
};

public enum eGameState
{
    play = 0,
    end,
    pause,
    begin,
    revive,
    endRace
};

public enum ePopupBuy
{
    BuyCar = 0,
    BuyUpgradeSpeed,
    BuyUpgradeHandling,
    BuyUpgradeBrake
};

public enum eUpgradeType
{
    Engine = 0,
    Handling,
    Brake
};
public enum eColorMaterial
{
    Rojo = 0,
    Azul,
    Verde
};
public enum eIALevel
{
    Basic = 0,
    Medium,
    Hard,
    Extreme
};
public enum eGameMode
{
    OneWay = 0,
    TwoWay,
    Race,
    Drag,
    RaceT,
};
public enum eScenes
{
    SceneWorkShop = 0,
    SceneWorkShopHalloween
};

public enum eRoadType
{
    RoadNewField = 0,
    /// <summary>
    /// From here every value is explicit and consecutive, so each member's number equals its
    /// position, from zero to seventeen.
    /// </summary>
    RoadDesertIn = 1, 
    RoadDesertOut = 2, 	
    RoadDesert = 3, 
    RoadsDesertBridgeIn = 4, 
    RoadsDesertBridgeOut = 5, 
    RoadsDesertBridge = 6, 
    RoadsMontainIn = 7, 
    RoadsMontainOut = 8, 
    RoadsMontain = 9, 
    RoadsBridgeIn = 10, 
    RoadsBridgeOut = 11, 
    RoadsBridge = 12,
    RoadsCityIn = 13, 
    RoadsCity = 14, 
    /// <summary>
    /// Tunnel lists In, plain, Out, while earlier groups list In, Out, plain; City has no Out
    /// member.
    /// </summary>
    RoadsTunnelIn = 15, 
    RoadsTunnel = 16, 
    RoadsTunnelOut = 17,
}
public  enum eInputMode
{
    /// <summary>
    /// By name, the first three members are turn modes and the last three are acceleration modes.
    /// </summary>
    turnTouchButton = 0,
    turnAccelerometer,
    turnTouchArea,
    accelerateTouchButton,
    accelerateAutomatic,
    accelerateTouchArea
};

/// <summary>
/// Pairs an acceleration mode with a turn mode; both fields share eInputMode, so nothing stops a
/// turn value going into accelerateMode.
/// </summary>
public struct sInputMode
{
    public eInputMode accelerateMode;
    public eInputMode turnMode;
};

public enum eWorkShopState 
{
    Initial = 0,
    Motorcycle,
    Driver
};
public enum ePlayerCarType 
{
    MotoDucati = 0,
    MotoDucati1199,
    MotoChopper,
	MotoBrough,
	MotoDucati900,
	MotoLotus,
	MotoHarley,
	MotoHalloween,
    MotoHalloween2,
    /// <summary>
    /// MaxCars follows the last bike, so its value, nine, equals the number of bike types before
    /// it.
    /// </summary>
    MaxCars
};
public enum eCamara
{
    Camara1 = 0,
    Camara2,
    /// <summary>
    /// MaxCamaras has the value two, which is the count of camera entries before it.
    /// </summary>
    MaxCamaras
};
/// <summary>
/// With no access modifier, this enum is internal to its assembly.
/// </summary>
enum PointerEventType
{
    PointerDown,
    PointerUp,
    Click
}
