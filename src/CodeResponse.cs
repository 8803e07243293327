/// <summary>
/// Holds a response's status and data as plain strings.
/// </summary>
public class CodeResponse {
	public string status;

	public string data;
}
