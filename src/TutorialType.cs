/// <summary>
/// Values of Profile.tutorial. UITutorial also uses 2, which shows the feature steps too.
/// </summary>
public static class TutorialType
{
    public const int Off = 0;
    public const int On = 1;
}
