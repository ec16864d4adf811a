/// <summary>
/// Game phases; SceneData exposes one as its EndLoadingState.
/// </summary>
public enum GameState { MainMenu, Pause, Running, LevelTransiction,GameWin}
