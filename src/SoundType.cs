/// <summary>
/// Two sound categories: None and SFX.
/// </summary>
public enum SoundType
{
    None,
    SFX
}
