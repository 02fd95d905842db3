using System.Collections.Generic;
using qualelia.Client;

/// <summary>
/// The user choice dialog as ClientInstanceControl's pieces name it (SelectUsersForm): (title, prompt,
/// operation); ibab = HasHd, ibaa(list, selected) = SetUserPda, ibab(list, selected) = SetUserHd.
/// </summary>
public class ibaaa : SelectUsersForm
{
	public ibaaa(string formTitle, string prompt, string operation)
		: base(formTitle, prompt, operation)
	{
	}

	public bool ibab
	{
		get { return HasHd; }
		set { HasHd = value; }
	}
}

public static class ibaaaCalls
{
	public static void ibaa(this ibaaa form, List<string> list, string select)
	{
		form.SetUserPda(list, select);
	}

	public static void ibab(this ibaaa form, List<string> list, string select)
	{
		form.SetUserHd(list, select);
	}
}
