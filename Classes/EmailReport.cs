/// <summary>
/// E-mail reports. Mail goes out through the outside service that reads EmailLog, so the header
/// frame only creates this object.
/// </summary>
public class EmailReport
{
}
