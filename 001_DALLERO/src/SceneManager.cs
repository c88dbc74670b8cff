/// <summary>
/// Holds the game's settings; its Instance exists before anything reads it.
/// </summary>
public class SceneManager
{
	public static SceneManager Instance = new SceneManager();

	public FGameConfig m_config = new FGameConfig();
}
