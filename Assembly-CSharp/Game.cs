/// <summary>
/// Static death, continue-prompt and score state, cleared by SceneTest before each test.
/// </summary>
public class Game
{
    public static bool dead;
    public static bool askToContinue;
    public static int score;
}
