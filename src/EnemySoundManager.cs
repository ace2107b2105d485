/// <summary>
/// The scene's sound manager for sounds every enemy shares ("Enemy Hit"); Enemy finds it by this
/// type, so it is kept apart from the bosses' own SoundManagers.
/// </summary>
public class EnemySoundManager : SoundManager
{
}
