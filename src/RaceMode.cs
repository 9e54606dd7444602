/// <summary>
/// Race modes; in Multiplayer the tests expect replay not to reload the level.
/// </summary>
public enum RaceMode {
	SinglePlayer,
	Multiplayer,
}
