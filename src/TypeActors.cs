/// <summary>
/// Indices of the actor prefabs in ActorCollection, as level files store them.
/// </summary>
public enum TypeActors
{
    BASE_MISSIL = 0,
    CANON = 1,
    SPIKES = 2,
    PLAYER = 3,
    MOVIBLE = 4,
    APLASTADOR = 5,
    WIDOW_MINE = 6,
    SKULL = 7
}
