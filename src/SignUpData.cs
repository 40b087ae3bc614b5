using System.Collections.Generic;

/// <summary>
/// Holds sign-up record values; the day, date and status are kept as strings, not parsed types.
/// </summary>
public class SignUpData
{
	public SignUpData()
	{

	}
    public string id { get; set; }

    public string giftId { get; set; }

    public string signInDay { get; set; }

    public string createDate { get; set; }

    public string status { get; set; }

    public string mark { get; set; }

    /// <summary>
    /// Values are untyped objects, so callers must cast them.
    /// </summary>
    public Dictionary<string, object> gift { get; set; }
}
