namespace BxLib.Ads
{
    /// <summary>
    /// Numbers are set by hand; reusing one would make two placements equal.
    /// </summary>
    public enum AdPlacementId{
        Ingame = 0,         //Interstitial del juego en tiempo real. Controlas la frecuencia
        Loaded = 1,         //Interstitial al iniciar cargando el juego
        Exit = 2,           //Interstitial al cerrar el juego
        MoreGames = 3,      //Interstitial desde boton máas juegos
        Custom = 4,         //Interstitial anadido por codigo
        Rewarded = 5,       //Video con recompensa
        Coins = 6,          //Banner de captura de monedas
        Timer = 7,          //Banner que aparece con un temporizador en interval seconds
        /// <summary>
        /// None sits between real placements, so a value above 8 is not automatically invalid.
        /// </summary>
        None = 8,
        Banner = 9
    }
}
