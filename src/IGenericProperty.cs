/// <summary>
/// Implementers must expose a read-only string propertyName.
/// </summary>
public interface IGenericProperty
{
	string propertyName{ get; }
}
