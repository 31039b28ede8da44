/// <summary>
/// Slime kinds; Scenes builds one prefab per value, e.g. DangerModel.
/// </summary>
public enum ConcreteSlime
{
    Blue, Green, Pink, Purple, Yellow, Danger
}
